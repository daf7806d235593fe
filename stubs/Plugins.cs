// Stand-ins for the mobile plugins: the singleton base, the game service (connects on Connect,
// logs achievements and scores), the native dialog and the share intent (both log what they show).
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return _instance;
        }
    }
}

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
    UM_ConnectionState state = UM_ConnectionState.DISCONNECTED;

    public UM_ConnectionState ConnectionSate { get { return state; } }

    public void Connect()
    {
        state = UM_ConnectionState.CONNECTED;
        Debug.Log("[GameService] connected");
    }

    public void UnlockAchievement(string id) { Debug.Log("[GameService] achievement " + id); }

    public void SubmitScore(string leaderboardId, long score) { Debug.Log("[GameService] score " + leaderboardId + " " + score); }
}

public class AndroidDialog
{
    public static AndroidDialog Create(string title, string message)
    {
        Debug.Log("[Dialog] " + title + ": " + message);
        return new AndroidDialog();
    }
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, string packageNamePattern)
    {
        Debug.Log("[Share] " + packageNamePattern + " | " + caption + " | " + message);
    }
}
