/*
 * Fades the screen blood-spatter images back to clear every frame, and Spatter shows a random one
 * at startAlpha; CanSpatter mirrors the ShowScreenSpatter setting for other code to read.
 */
using UnityEngine;
using UnityEngine.UI;

public class BloodSpatterManager : MonoBehaviour
{
    [SerializeField] private GameObject[] bloodspatter;
    [SerializeField] private float startAlpha = 0.3141597f;
    [SerializeField] private float spatterFadeTime = 3.141597f;
    private bool canSpatter; public bool CanSpatter { get { return canSpatter; } }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.Find("_GameManager").GetComponent<PersistantValues>().ShowScreenSpatter)
        {
            canSpatter = true;
        }
        else
        {
            canSpatter = false;
        }
        foreach (GameObject spatter in bloodspatter)
        {
            Image img = spatter.GetComponent<Image>();
            if (img.color.a > 0.01f)
            {
                // Each frame this moves spatterFadeTime×deltaTime of the way to clear, so at 60
                // fps an alpha of 0.314 drops to about 0.298.
                img.color = Color.Lerp(spatter.GetComponent<Image>().color, Color.clear, spatterFadeTime * Time.deltaTime);
            }
            else
            {
                // The lerp alone only approaches zero, so alpha snaps to clear once it falls below
                // 0.01.
                img.color = Color.clear;
            }
        }
    }

    public void Spatter()
    {
        // The bloodspatter array needs at least one entry for this index to exist.
        int randomSplatter = Random.Range(0, bloodspatter.Length);
        bloodspatter[randomSplatter].GetComponent<Image>().color = new Color(1, 1, 1, startAlpha);
    }


}
