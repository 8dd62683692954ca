/*
 * Sets every image to the sprite at the given index and resizes each image to that sprite's native
 * size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FruitAnimator : MonoBehaviour
{
    [SerializeField]
    private List<Image> images;
    [SerializeField]
    private List<Sprite> sprites;
    [SerializeField]
    private Animator animator;

    public void Show(int idx)
    {
        for (int i = 0; i < images.Count; i++)
        {
            images[i].overrideSprite = sprites[idx];
            images[i].SetNativeSize();
        }
    }
}
