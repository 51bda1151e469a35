/*
 * Activate(true) shows enabledSprite on the Image and Activate(false) shows disabledSprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoubleStateButton : MonoBehaviour
{
    [SerializeField] private Sprite enabledSprite;
    [SerializeField] private Sprite disabledSprite;
    [SerializeField] private Image myImg;

    public void Activate(bool value) {
        if (value)
            myImg.sprite = enabledSprite;
        else
            myImg.sprite = disabledSprite;
    }
}
