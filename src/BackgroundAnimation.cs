/*
 * Scrolls three texture layers of the attached mesh at different rates to animate a background
 * that survives scene loads. Start caches materials 0 to 2 and their starting offsets, and Update
 * advances those offsets each frame by elapsed time times speed.
 */
using UnityEngine;

public class BackgroundAnimation : MonoBehaviour
{
    public float speed;

    private MeshRenderer meshRenderer;
    private Material stars1;
    private Material stars2;
    private Material clouds;

    private Vector2 offset1;
    private Vector2 offset2;
    private Vector2 offset3;

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);

        // Replaces any inspector value with timeScale squared times 0.005, so a timeScale of 2
        // gives 0.02.
        speed = Time.timeScale * Time.timeScale * 0.005f;
        this.meshRenderer = GetComponent<MeshRenderer>();
        this.stars1 = meshRenderer.materials[0];
        this.stars2 = meshRenderer.materials[1];
        this.clouds = meshRenderer.materials[2];

        offset1 = stars1.mainTextureOffset;
        offset2 = stars2.mainTextureOffset;
        offset3 = clouds.mainTextureOffset;
    }

    void Update()
    {
        offset1.y += Time.deltaTime * speed;
        // The second star layer moves at half rate, while clouds drift diagonally, 1.5 times
        // faster sideways.
        offset2.y += Time.deltaTime * speed / 2f;

        offset3.x += Time.deltaTime * speed * 1.5f;
        offset3.y += Time.deltaTime * speed;

        stars1.mainTextureOffset = offset1;
        stars2.mainTextureOffset = offset2;
        clouds.mainTextureOffset = offset3;
    }
}
