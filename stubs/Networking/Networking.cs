// Stand-in for UnityEngine.Networking (UNet, Unity engine): a single-player game with no session, so no server runs and no player is networked.
namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer => false;

        public virtual void OnStartServer() { }
        public virtual void OnStartLocalPlayer() { }
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
    }

    public static class NetworkServer
    {
        public static bool active { get; private set; }

        // Spawns the scene's networked objects on a running server; none runs here.
        public static bool SpawnObjects() => active;
    }

    public class NetworkWriter { }

    public class NetworkReader { }
}
