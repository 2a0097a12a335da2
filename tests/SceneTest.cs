using Example;
using UnityEngine;
using Xunit;

// The stand-in engine is one shared world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalvaTor.Tests
{

    /// <summary>
    /// Each test starts on the example's scene, as the program joins the project's code.
    /// </summary>
    public abstract class SceneTest
    {
        protected readonly Scene scene;

        protected SceneTest()
        {
            Host.Clear();
            scene = Scene.Build();
            scene.Frame("");
        }

        protected void Tap(int x, int y)
        {
            scene.Frame("touch 0 began " + x + " " + y);
            scene.Frame("touch 0 ended " + x + " " + y);
            scene.Frame("");
        }
    }

}
