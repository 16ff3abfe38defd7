using System.Collections.Generic;
using UnityEngine;

public class TweenAlphaTk2d : MonoBehaviour
{
    public float duration = 1f;

    private float elapsedTime;
    private List<tk2dBaseSprite> sprites = new List<tk2dBaseSprite>();

    void OnEnable()
    {
        elapsedTime = 0;
        sprites.Clear();
        CollectSprites(transform);
    }

    private void CollectSprites(Transform target)
    {
        sprites.AddRange(target.gameObject.GetComponents<tk2dBaseSprite>());
        foreach (Transform child in target)
        {
            CollectSprites(child);
        }
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;
        float alpha = 1 - Mathf.Clamp01(elapsedTime / duration);
        foreach (tk2dBaseSprite sprite in sprites)
        {
            Color color = sprite.color;
            sprite.color = new Color(color.r, color.g, color.b, alpha);
        }
        if (alpha <= 0)
        {
            enabled = false;
            Transform owner = transform;
            while (owner.GetComponent<Prison>() == null)
            {
                owner = owner.parent;
            }
            owner.GetComponent<Prison>().RemovePrison();
        }
    }
}
