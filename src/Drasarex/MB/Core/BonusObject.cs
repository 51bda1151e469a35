/*
 * Positions a bonus chest next to its destructable platform and shows or hides the chest's
 * collider and model according to the platform's special zone type. When the bonus is taken, the
 * chest can no longer be touched and its open animation and particles play.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Drasarex.MB.Core
{
    public class BonusObject : MonoBehaviour
    {
        /// <summary>
        /// Returns a random entry on every read, because Random.Range with int bounds excludes the
        /// upper bound and so yields 0 to Count-1; the list must hold at least one entry.
        /// </summary>
        public DestructablePlatform GetDestructableScript => destructableScript[Random.Range(0, destructableScript.Count)];
        [SerializeField] private float bonusModelWidth;
        [SerializeField] private GameObject colliderObj;
        [SerializeField] private GameObject bonusModel;
        [SerializeField] private ChestAnimatorHandler chestAnimatorHandler;
        [SerializeField] private List<DestructablePlatform> destructableScript;
        [SerializeField] private ParticleSystem chestOpenParticles;

        public void Init(SpecialZoneType zoneType, Vector3 targetPos, float destructableWidth)
        {
            // Only the height is halved. For example, a target local y of -3 places the chest at
            // -1.5, while x follows the target and z is kept.
            transform.localPosition = new Vector3(targetPos.x, targetPos.y / 2, transform.localPosition.z);

            // NotDefined hides both parts. PushPlatform keeps only the invisible collider, and
            // every other zone type shows both.
            switch (zoneType)
            {

                case SpecialZoneType.NotDefined:
                        colliderObj.SetActive(false);
                        bonusModel.SetActive(false);
                    break;
                case SpecialZoneType.PushPlatform:
                        colliderObj.SetActive(true);
                        bonusModel.SetActive(false);

                    break;
                default:
                        colliderObj.SetActive(true);
                        bonusModel.SetActive(true);
                    break;
            }
        }

        public void ToggleBonus(bool isOn)
        {
            colliderObj.SetActive(isOn);
            bonusModel.SetActive(isOn);
        }

        public void TakeBonus()
        {
            // Turning the collider off first stops further contacts with the chest while the open
            // animation and particles play.
            colliderObj.SetActive(false);
            chestAnimatorHandler.PlayOpen();
            chestOpenParticles.Play();
        }
    }
}
