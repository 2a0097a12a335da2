namespace ZalvaTor.Core
{

    /// <summary>
    /// The core's transforms, each a child of the core object named after its value.
    /// </summary>
    public enum CoreTransforms
    {
        Gui
    }

}
