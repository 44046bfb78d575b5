/*
 * Loops a frame animation on a UI Image. Start calls PlayAnimation, which uses the Image on the
 * same GameObject if none is assigned. It then starts a coroutine that shows each sprite in list
 * order for 0.05 s, forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
 
public class FrameAnimTest : MonoBehaviour
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private List<Sprite> animationSprites = new List<Sprite>();
    
    // Start is called before the first frame update
    void Start()
    {
        PlayAnimation();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayAnimation()
    {
        if(image == null)
        {
            image = GetComponent<Image>();
        }

        StartCoroutine(PlayAnimationForwardIEnum());
    }

    IEnumerator PlayAnimationForwardIEnum()
    {
        int index = 0;
         gameObject.SetActive(true);
        while(true)
        {
            // Wraps after the last sprite, so with 4 sprites the index runs 0, 1, 2, 3 and then
            // back to 0.
            if(index > animationSprites.Count - 1)
            {
                index = 0;
            }
            
            image.sprite = animationSprites[index];
            index = index + 1;
            yield return new WaitForSeconds(0.05f);
        }
    }
}
