/*
 * Kinds of camera rig; None is 0, the value of an unset CameraType field.
 */
namespace ZalvaTor.Camera
{
    public enum CameraType
    {
        None,
        ThirdPerson
    }
}
