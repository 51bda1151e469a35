/*
 * Drives the scene's background gradient and platform colours as the player destroys platforms.
 * Each destroyed platform moves the colours by a fixed fraction from the current level's colours
 * toward the next level's colours. While bonus counters run, that progress is paused and the
 * background shows the bonus colours; when the last counter ends, the last gradient is restored.
 * Once a bonus level starts, gradient progress stops for good. Every change is also sent out
 * through OnColorChanged, which UIManager uses for the text underlay.
 */
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class InGameColorManager : MonoBehaviour
    {
        [SerializeField]
        private MediaPreset initialPreset;
        public MediaPreset InitialPreset => initialPreset;

        [Space]
        [SerializeField]
        private Material backgroundMat;
        [SerializeField]
        private Material platformsMaterial;
        /// <summary>
        /// Write-only shortcut that sets the colour of the platforms material.
        /// </summary>
        public Color BlocksMaterial { set { platformsMaterial.color = value; } }
        [SerializeField]
        private Material destructableMaterial;
        [SerializeField]
        private Material fracturedDestructableMaterial;
        [SerializeField]
        private Material fracturedPlatformMaterial;

        /// <summary>
        /// Caches the last gradient computed by ChangeColors, so OnBonusEnd can restore it after
        /// bonus colours have replaced it.
        /// </summary>
        private Color upper;
        private Color lower;
        private float gradientChangeStep;
        private bool isBonusLevel = false;

        public static event Action<Color, Color> OnColorChanged = (a, b) => { };


        private LevelData levelData => GameManager.Instance.CurrentLevelData;
        private LevelData nextLevelData { get; set; }

        /// <summary>
        /// Writes the two gradient colours into the background shader's _UpperColor and _LowerColor
        /// properties.
        /// </summary>
        public void SetBackgroundColors(Color upperColor, Color lowerColor)
        {
            backgroundMat.SetColor("_UpperColor", upperColor);
            backgroundMat.SetColor("_LowerColor", lowerColor);
        }

        private void Awake()
        {
            Init();
        }
        private void Start()
        {
            InitColor();
        }
        /// <summary>
        /// Disabling the object also destroys it, after it unsubscribes and puts the shared
        /// materials back to the zone-1 colours.
        /// </summary>
        private void OnDisable()
        {
            RemoveListeners();
            ResetColorsToDefault();
            Destroy(gameObject);
        }

        private void AddListeners()
        {
            GameManager.OnChangeLevelData += ChangeGradientStep;
            GameManager.OnNextZoneChanged += SetNextLevelData;
            WorldSpawner.OnDestroyPlatform += ChangeColors;

            CounterManager.OnCountersStart += OnBonusStart;
            Player.OnBonusTaken += ChangeBackgroundColors;
            CounterManager.OnAllCountersEnd += OnBonusEnd;

            BonusLevelManager.OnBonusLevelStarted += BonusZone;
        }
        private void RemoveListeners()
        {
            GameManager.OnChangeLevelData -= ChangeGradientStep;
            GameManager.OnNextZoneChanged -= SetNextLevelData;
            WorldSpawner.OnDestroyPlatform -= ChangeColors;

            CounterManager.OnCountersStart -= OnBonusStart;
            Player.OnBonusTaken -= ChangeBackgroundColors;
            CounterManager.OnAllCountersEnd -= OnBonusEnd;

            BonusLevelManager.OnBonusLevelStarted -= BonusZone;
        }

        private void Init()
        {
            // The fractured destructable material copies the destructable colour and the fractured
            // platform material copies the blocks colour from the preset.
            destructableMaterial.color = initialPreset.destructableMaterial;
            fracturedDestructableMaterial.color = initialPreset.destructableMaterial;
            fracturedPlatformMaterial.color = initialPreset.blocksMaterial;
            AddListeners();
        }

     
        /// <summary>
        /// Shows a bonus zone's own gradient when one of these four bonuses is taken; any other
        /// type leaves the background unchanged.
        /// </summary>
        private void ChangeBackgroundColors(SpecialZoneType zoneType)
        {
            switch (zoneType)
            {
                case SpecialZoneType.LeapZone:
                case SpecialZoneType.DestructableWholeZone:
                case SpecialZoneType.SlowDownZone:
                case SpecialZoneType.MultiplierZone:
                    var data = DB.GameData.GetBonusData(zoneType);
                    SetBackgroundColors(data.StartBackColor, data.EndBackColor);
                    break;
            }
        }

        private void ResetColorsToDefault()
        {
            // Zone 1 serves as the default palette that the materials are reset to.
            var zoneIndex = 1;
            SetBackgroundColors(DB.GameData.GetLevelData(zoneIndex).StartBackColor, DB.GameData.GetLevelData(zoneIndex).EndBackColor);
            BlocksMaterial = DB.GameData.GetLevelData(zoneIndex).EndBackColor;
        }

        /// <summary>
        /// ChangeColors reads nextLevelData, so SetNextLevelData must have run through
        /// GameManager.OnNextZoneChanged before Start calls this.
        /// </summary>
        private void InitColor()
        {
            platformsMaterial.color = levelData.EndBackColor;
            SetBackgroundColors(levelData.StartBackColor, levelData.EndBackColor);
            ChangeColors(0);
        }

        /// <summary>
        /// Pauses gradient progress while a bonus counter runs, so platform destruction does not
        /// overwrite the bonus background.
        /// </summary>
        private void OnBonusStart()
        {
            WorldSpawner.OnDestroyPlatform -= ChangeColors;
        }

        private void OnBonusEnd()
        {
            // Once a bonus level has started, platform recolouring stays stopped.
            if (!isBonusLevel)
                WorldSpawner.OnDestroyPlatform += ChangeColors;
            // Restores the gradient cached by the last ChangeColors call and re-announces it so
            // the underlay follows.
            SetBackgroundColors(upper, lower);
            OnColorChanged(upper, lower);
        }

        /// <summary>
        /// The blend factor is gradientChangeStep times the count of destroyed platforms, and
        /// Color.Lerp clamps it to 0..1, so colours stop at the next level's colours. For example,
        /// with 20 platforms the step is 0.05, and after 10 destroyed platforms the colours are
        /// halfway between the two levels.
        /// </summary>
        private void ChangeColors(int destroyedPlatformCount)
        {          
            upper = Color.Lerp(levelData.StartBackColor, nextLevelData.StartBackColor, gradientChangeStep * destroyedPlatformCount);
            lower = Color.Lerp(levelData.EndBackColor, nextLevelData.EndBackColor, gradientChangeStep * destroyedPlatformCount);
            BlocksMaterial = lower;
            fracturedPlatformMaterial.color = lower;
            SetBackgroundColors(upper, lower);
            OnColorChanged(upper, lower);
        }

        private void ChangeGradientStep()
        {
            // Recomputed on each level-data change, so one full level of destroyed platforms moves
            // the blend from 0 to 1.
            gradientChangeStep = 1f / levelData.PlatformCount;
        }

        /// <summary>
        /// Unsubscribes itself along with the next-zone and platform listeners, so it reacts only
        /// to the first bonus level. The flag it sets then keeps OnBonusEnd from restoring platform
        /// recolouring.
        /// </summary>
        private void BonusZone()
        {
            BonusLevelManager.OnBonusLevelStarted -= BonusZone;
            GameManager.OnNextZoneChanged -= SetNextLevelData;
            WorldSpawner.OnDestroyPlatform -= ChangeColors;
            isBonusLevel = true;
        }

        private void SetNextLevelData(int currentZone)
        {     
            // The zone number passed in is not used; the next level is read from
            // GameManager.Instance.NextZoneIndex.
            nextLevelData = DB.GameData.GetLevelData(GameManager.Instance.NextZoneIndex);
        }
    }
}
