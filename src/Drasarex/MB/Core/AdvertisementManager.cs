/*
 * Puts the SDK interface's ad calls behind one instance. The first Awake claims Instance and
 * initializes the SDK once, and any later copy destroys its own game object. Rewarded videos and
 * interstitials are shown only when the SDK's matching ready flag is true.
 */
using UnityEngine;

namespace Drasarex.MB.Core
{
    public class AdvertisementManager : MonoBehaviour
    {
        public static AdvertisementManager Instance { get; private set; }

        private bool isInited = false;


        private void Awake()
        {
            if(Instance == null)
            {
                Instance = this;
                if(!isInited)
                {
                    isInited = true;
                    ASCSDKInterface.Instance.Init();
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void PlayVideo(System.Action successCallback = null, System.Action failCallback = null)
        {
            // Assigning with = replaces any earlier handler, so only the callbacks from the latest
            // PlayVideo call run; on success the ad-watched analytics event is sent after
            // successCallback.
            ASCSDKInterface.Instance.OnVideoCallBack = (status) => {
                if(status == CallBackStatus.SUCCEED)
                {
                    print("Successfully watched");
                    successCallback?.Invoke();
                    Analytics.AnalyticsManager.Instance.SendAdWatchedEvent();
                }
                else
                {
                    print("Failed to watch");
                    failCallback?.Invoke();
                }
            };

            if (ASCSDKInterface.Instance.GetVideoFlag())
            {
                ASCSDKInterface.Instance.ShowVideo();
            }
        }

        public void ShowInter()
        {
            if (ASCSDKInterface.Instance.GetIntersFlag())
            {
                ASCSDKInterface.Instance.ShowInters();
            }
        }
    }
}
