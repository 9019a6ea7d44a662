// Replacement of the Standard Assets' CrossPlatformInputManager: axes read from Input.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name)
        {
            return UnityEngine.Input.GetAxis(name);
        }
    }
}
