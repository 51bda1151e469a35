/*
 * Runs the timed bonus level as a chain of events. WorldSpawner's pre-start event arms a zone
 * check that runs on each level-data change. When the current zone is a bonus zone, it announces
 * the bonus level and places a reused platform, with a chest on it, below the next platform
 * position. The chest-fall event starts a countdown coroutine that shows the timer and turns on
 * tap particles. When time runs out, tap handling is removed. After the chest opens, it re-arms
 * for the next pre-start and reports the platform position so spawning continues from there.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

namespace Drasarex.MB.Core
{
    public class BonusLevelManager : MonoBehaviour
    {
        /// <summary>
        /// Empty default handlers let Invoke run without a null check, even when nothing has
        /// subscribed.
        /// </summary>
        public static event System.Action OnBonusLevelStarted = () => { };
        public static event System.Action OnBonusTimeEnded = () => { };

        public static event System.Action<Vector3> OnSpawnAfterBonusLevel = arg1 => { };

        [SerializeField] private GameObject rootHolder;
        [SerializeField] private TextMeshProUGUI timerText;
        [SerializeField] private GameObject bonusPlatformPrefab;
        /// <summary>
        /// Added to the next platform's position, so the default -10 puts the bonus platform 10
        /// units below it.
        /// </summary>
        [SerializeField] private float platformSpawnOffsetY = -10f;
        [SerializeField] private RectTransform tapParticlesHolder;
        [SerializeField] private ParticleSystem tapParticles;
        /// <summary>
        /// Half-width, in canvas units, of the random square around the tap point where particles
        /// appear.
        /// </summary>
        [SerializeField] private float tapParticlesOffsetRadiusPx = 50f;

        [SerializeField] private GameObject chestPrefab;
        [SerializeField] private Vector3 chestRotation;

        [SerializeField] private float bonusLevelDuration = 10f;

        private GameObject bonusPlatform;
        private GameObject chest;

        public static BonusLevelManager Instance { get; private set; }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void OnEnable()
        {
            rootHolder.SetActive(false);
            WorldSpawner.OnBonusLevelPreStart += BonusLevelPreStart;
            // StartBonusCountdown and OnChestFall both listen to the chest-fall event, so the
            // timer and tap handling begin together.
            PlayerAnimationHandler.OnChestFallEnd += StartBonusCountdown;
            PlayerAnimationHandler.OnChestOpenEnd += OnChestOpenEnd;
            PlayerAnimationHandler.OnChestFallEnd += OnChestFall;
            OnBonusTimeEnded += BonusTimeEnded;
        }

        private void OnDisable()
        {
            WorldSpawner.OnBonusLevelPreStart -= BonusLevelPreStart;
            GameManager.OnChangeLevelData -= CheckIsBonusLevel;
            PlayerAnimationHandler.OnChestFallEnd -= StartBonusCountdown;
            PlayerAnimationHandler.OnChestOpenEnd -= OnChestOpenEnd;
            PlayerAnimationHandler.OnChestFallEnd -= OnChestFall;
            OnBonusTimeEnded -= BonusTimeEnded;
            // OnTap is removed here too, because disabling during a countdown would skip
            // BonusTimeEnded.
            InputReader.OnTapDown -= OnTap;
        }

        private void BonusLevelPreStart()
        {
            // Unsubscribes itself so the level-data check is armed once. OnChestOpenEnd
            // re-subscribes it for the next bonus level.
            WorldSpawner.OnBonusLevelPreStart -= BonusLevelPreStart;
            GameManager.OnChangeLevelData += CheckIsBonusLevel;
            
        }

        private void CheckIsBonusLevel()
        {
            // Runs on every level-data change until a bonus zone comes up, then removes itself so
            // the level starts only once.
            if (PlayerDataManager.Instance.CheckBonusZone(GameManager.Instance.Player.SessionData.currentZone))
            {
                GameManager.OnChangeLevelData -= CheckIsBonusLevel;
                OnBonusLevelStarted.Invoke();
                
                Vector3 nextPlatformPosition = WorldSpawner.Instance.NextPlatformPosition +
                                               Vector3.up * platformSpawnOffsetY;
                // x is zeroed, so a next platform at (3, 20, 0) with offset -10 gives a bonus
                // platform at (0, 10, 0).
                nextPlatformPosition.x = 0;

                // The platform and chest are created only once and reused. The chest is a child of
                // the platform, so moving the platform moves the chest.
                if (bonusPlatform == null)
                {
                    bonusPlatform = Instantiate(bonusPlatformPrefab);
                }

                if (chest == null)
                {
                    chest = Instantiate(chestPrefab, bonusPlatform.transform);
                }

                // Resets the chest to the platform's origin with the configured rotation on each
                // bonus level.
                chest.transform.localPosition = Vector3.zero;
                chest.transform.localEulerAngles = chestRotation;
                bonusPlatform.transform.position = nextPlatformPosition;
            }
        }

        private void StartBonusCountdown()
        {
            StartCoroutine(StartBonusLevel());
        }

        private IEnumerator StartBonusLevel()
        {
            rootHolder.SetActive(true);
            float countdownTo = 0f;
            float timeLeft = bonusLevelDuration;
            // Counts down by frame delta time. The loop ends once timeLeft reaches 0 or below, and
            // F1 rounds the display, so 9.98 shows as "10.0".
            while (timeLeft > countdownTo)
            {
                timeLeft -= Time.deltaTime;
                timerText.text = timeLeft.ToString("F1");
                yield return null;
            }

            // BonusTimeEnded, subscribed in OnEnable, is one of the listeners, and it removes tap
            // handling.
            OnBonusTimeEnded.Invoke();
            rootHolder.SetActive(false);
        }

        private void OnChestFall()
        {
            InputReader.OnTapDown += OnTap;
        }

        private void BonusTimeEnded()
        {
            InputReader.OnTapDown -= OnTap;
        }
        
        private void OnTap()
        {
            RectTransform canvas = GameManager.Instance.ComboCanvas.GetComponent<RectTransform>();
            Vector3 randomVector = new Vector3(Random.Range(-tapParticlesOffsetRadiusPx, tapParticlesOffsetRadiusPx),
                Random.Range(-tapParticlesOffsetRadiusPx, tapParticlesOffsetRadiusPx), 0);
            // Turns pixel coordinates into canvas units by screen fraction. For example, a mouse
            // at (540, 960) on a 1080x1920 screen, with a canvas sizeDelta of 720x1280, gives
            // (360, 640) before the random offset is added.
            Vector3 adjustedPosition = new Vector3(Input.mousePosition.x / Screen.width * canvas.sizeDelta.x,
                Input.mousePosition.y / Screen.height * canvas.sizeDelta.y, 0)+randomVector;
            tapParticlesHolder.anchoredPosition3D = adjustedPosition;
            tapParticles.Play();
        }

        private void OnChestOpenEnd()
        {
            // Re-arms the pre-start handler for the next bonus level, then passes the platform
            // position so the world continues spawning after it.
            WorldSpawner.OnBonusLevelPreStart += BonusLevelPreStart;
            OnSpawnAfterBonusLevel.Invoke(bonusPlatform.transform.position);
        }
    }
}
