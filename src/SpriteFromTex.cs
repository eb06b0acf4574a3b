/*
 * Turns the planet and star generators' textures into sprites. UpdatePlanetSprite or
 * UpdateStarsSprite rebuilds a sprite after its texture changes, and the next Update assigns the
 * stored sprites to the two renderers.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteFromTex : MonoBehaviour
{
    public GeneratePlanet plan;
    public GenerateStars star;
    public SpriteRenderer planRend;
    public SpriteRenderer starRend;
    public float planMult;
    public float starMult;
    public Sprite planSpr;
    public Sprite starSpr;
    public Vector2 planOffset;
    public Vector2 starOffset;
    public int ppuStar = 100;
    public int ppuPlan = 100;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        planRend.sprite = planSpr;
        starRend.sprite = starSpr;
    }

    public void UpdatePlanetSprite()
    {
        // The rectangle is square, using the texture width for both sides. The pivot is
        // normalised, so the offset is a fraction of the sprite's size measured from its
        // bottom-left corner. tex2D must already exist, because reading its width would throw
        // otherwise.
        planSpr = Sprite.Create(plan.tex2D, new Rect(Vector2.zero, Vector2.one * plan.tex2D.width), Vector2.zero + planOffset, ppuPlan);
    }

    public void UpdateStarsSprite()
    {
        starSpr = Sprite.Create(star.tex2D, new Rect(Vector2.zero, Vector2.one * star.tex2D.width), Vector2.zero + starOffset, ppuStar);
    }
}
