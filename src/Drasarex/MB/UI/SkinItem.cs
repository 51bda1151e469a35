/*
 * One skin preview slot: it shows a skin's mesh and material at its preview scale, with a lock
 * overlay, and animates scale changes. Init loads a SkinData, and the lock state is recomputed
 * from the player's bought IDs on every read. ChangeSkinScale and ResetSkinScale stop any running
 * scale coroutine before starting a new one, so only one animates at a time.
 */
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using System.Linq;
using System.Collections;
using UnityEngine;

namespace Drasarex.MB.UI
{
    public class SkinItem : MonoBehaviour
    {
        [SerializeField] private float scaleTime = 0.3f;
        [SerializeField] private GameObject lockedImage;
        [SerializeField] private Transform skinHolder;
        [SerializeField] private SkinnedMeshRenderer skinRenderer;
        private Vector3 initialScale;

        private Coroutine scaleCoroutine;

        public SkinData SkinData { get; private set; }

        public bool IsLocked {
            get {
                // This reads SkinData.id, so it needs Init to have run.
                return !PlayerDataManager.Instance.BoughtSkinsID.Any((item) => item == SkinData.id);
            }
        }

        public void Init(SkinData skinData) {
            SkinData = skinData;
            skinRenderer.sharedMesh = SkinData.skinMesh;
            skinRenderer.material = SkinData.skinMaterial;
            // The uniform preview scale is kept as the base that scale multipliers apply to.
            initialScale = new Vector3(SkinData.previewScale, SkinData.previewScale, SkinData.previewScale);
            skinHolder.localScale = initialScale;
            lockedImage.SetActive(IsLocked);
        }

        public void ChangeSkinScale(float multiplier) {
            if (scaleCoroutine != null) {
                StopCoroutine(scaleCoroutine);
            }
            // The target is relative to the base, not the current scale: previewScale 2 with
            // multiplier 1.5 gives 3 per axis. The animation starts from the current scale, so an
            // interrupted change carries on smoothly.
            scaleCoroutine = StartCoroutine(StartChangeScale(initialScale * multiplier));
        }

        public void ResetSkinScale() {
            if (scaleCoroutine != null) {
                StopCoroutine(scaleCoroutine);
            }
            scaleCoroutine = StartCoroutine(StartChangeScale(initialScale));
        }

        public void UpdateSkinItem() {
            // This refreshes the overlay without reloading the mesh or material.
            lockedImage.SetActive(IsLocked);
        }

        IEnumerator StartChangeScale(Vector3 targetScale) {
            Vector3 startScaleVec = skinHolder.localScale;
            float currentTime = scaleTime;

            while(currentTime > 0f) {
                // It uses Time.deltaTime, so with Time.timeScale at 0 the scale does not progress.
                currentTime -= Time.deltaTime;
                float offset = Mathf.Clamp01(1f - currentTime / scaleTime);
                skinHolder.localScale = Vector3.Lerp(startScaleVec, targetScale, offset);
                yield return null;
            }

            // The final assignment lands exactly on the target.
            skinHolder.localScale = targetScale;
        }
    }
}
