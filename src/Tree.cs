using UnityEngine;

public class Tree : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Sprite[] spriteArray;
    // Start is called before the first frame update
    void Start()
    {
        // Overrides the inspector field; the GameObject must have a SpriteRenderer.
        spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        // The int overload excludes the max, so every sprite is possible, but an empty array
        // throws.
        spriteRenderer.sprite = spriteArray[Random.Range(0, spriteArray.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
