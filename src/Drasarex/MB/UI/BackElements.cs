/*
 * Steps one background renderer's texture through a serialized list on each
 * ChangeBackgroundTexture call, wrapping past the end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Drasarex.MB.UI
{
    public class BackElements : UIElement
    {
        [SerializeField]
        private List<Texture> backgroundTextures = null;
        [SerializeField]
        private Renderer backgroundElementRenderer = null;

        private Material backgroundElementMaterial;

        private int currentBackgroundIndex = 0;


        public void ChangeBackgroundTexture() {
            // Material is fetched lazily and cached, so the renderer's instance is looked up once.
            if (backgroundElementMaterial == null && backgroundElementRenderer != null)
                backgroundElementMaterial = backgroundElementRenderer.material;
            currentBackgroundIndex++;
            // With 3 textures, index 2 advances to 3 and wraps to 0.
            currentBackgroundIndex = (int)Mathf.Repeat(currentBackgroundIndex, backgroundTextures.Count);
            backgroundElementMaterial.mainTexture = backgroundTextures[currentBackgroundIndex];
        }

    }
}
