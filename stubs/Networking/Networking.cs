// Stand-in for UnityEngine.Networking (UNet, Unity engine): a single-player game with no session, so no server runs and no player is networked.
using System.IO;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer => NetworkServer.active;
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

    public class NetworkWriter
    {
        readonly MemoryStream m_Buffer = new MemoryStream();

        public void Write(byte[] bytes, int count) { m_Buffer.Write(bytes, 0, count); }
        public byte[] ToArray() => m_Buffer.ToArray();
    }

    public class NetworkReader
    {
        readonly byte[] m_Buffer;
        int m_Pos;

        public NetworkReader(byte[] buffer) { m_Buffer = buffer; }

        public byte[] ReadBytes(int count)
        {
            byte[] b = new byte[count];
            System.Array.Copy(m_Buffer, m_Pos, b, 0, count);
            m_Pos += count;
            return b;
        }
    }
}
