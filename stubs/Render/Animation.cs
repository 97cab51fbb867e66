// Stand-in for UnityEngine.Animation (Unity engine): a component with no clips.
namespace UnityEngine
{
    public class Animation : Behaviour { }
}
