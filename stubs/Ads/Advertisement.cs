// Stand-in for the ads service (Unity Ads): always has an ad ready and plays it to its end over
// VideoSeconds of game time, then reports Finished. Nothing is shown or earned.
using System;
using System.Collections;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        public static float VideoSeconds = 1f;
        public static int Shown { get; private set; }

        class Player : MonoBehaviour { }
        static Player player;

        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions options)
        {
            if (player == null)
            {
                player = new GameObject("AdsPlayer").AddComponent<Player>();
                Object.DontDestroyOnLoad(player.gameObject);
            }
            Shown++;
            Debug.Log("Ad playing: " + placementId);
            player.StartCoroutine(Play(options));
        }

        static IEnumerator Play(ShowOptions options)
        {
            yield return new WaitForSeconds(VideoSeconds);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
