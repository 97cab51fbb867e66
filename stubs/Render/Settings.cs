// Stand-in for UnityEngine.QualitySettings, GUI, GUIStyle and TextAnchor (Unity engine): settings state; immediate-mode GUI draws nothing.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        // There is no screen to draw on.
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
