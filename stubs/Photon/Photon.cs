// Stand-in for Photon PUN classic: offline, one client; the host sets PhotonView.isMine.
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }
    }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public bool isMine;
}

public static class PhotonNetwork
{
    /// <summary>
    /// Destroys only the local object; nothing is sent to other clients.
    /// </summary>
    public static void Destroy(GameObject targetGo)
    {
        Object.Destroy(targetGo);
    }
}

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public class PhotonStream
{
}

public class PhotonMessageInfo
{
}
