/*
 * Shows a note as one of three shapes, tinted from a fixed palette, with a matching highlight
 * overlay that select turns on or off. Start picks the shape from type and the colour from
 * couleur, and also hides every highlight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class uneNote : MonoBehaviour
{  
    /// <summary>
    /// 1 shows "carre", 2 shows "rond", and any other value shows "penta".
    /// </summary>
    public int type = 1;
    private bool selected = false;

    /// <summary>
    /// One-based index into listCouleurs, so valid values are 1 to 7, and anything else throws in
    /// Start.
    /// </summary>
    public int couleur;
    private List<Color32> listCouleurs = new List<Color32> {
        new Color32(138, 91, 157, 255),
        new Color32(30, 89, 207, 255),
        new Color32(132, 208, 240, 255),
        new Color32(65, 166, 42, 255),
        new Color32(255, 241, 95, 255),
        new Color32(248, 179, 86, 255),
        new Color32(255, 0, 0, 255)
    };

    // Start is called before the first frame update
    void Start()
    {
        // Start hides the highlights, so a select(true) made before Start runs is undone.
        transform.Find("carreS").gameObject.SetActive(false);
        transform.Find("rondS").gameObject.SetActive(false);
        transform.Find("pentaS").gameObject.SetActive(false);

        if (type == 1)
        {
            transform.Find("carre").gameObject.SetActive(true);
            transform.Find("rond").gameObject.SetActive(false);
            transform.Find("penta").gameObject.SetActive(false);
            transform.Find("carre").GetComponent<Image>().color = listCouleurs[couleur - 1];
        } else if (type == 2)
        {
            transform.Find("penta").gameObject.SetActive(false);
            transform.Find("carre").gameObject.SetActive(false);
            transform.Find("rond").gameObject.SetActive(true);
            transform.Find("rond").GetComponent<Image>().color = listCouleurs[couleur - 1];
        } else
        {
            transform.Find("penta").gameObject.SetActive(true);
            transform.Find("carre").gameObject.SetActive(false);
            transform.Find("rond").gameObject.SetActive(false);
            transform.Find("penta").GetComponent<Image>().color = listCouleurs[couleur - 1];
        }
    }

    /// <summary>
    /// select(true) shows only the highlight for the current type and leaves the others as they
    /// are, while select(false) hides all three.
    /// </summary>
    public void select(bool _selected = true)
    {
        selected = _selected;
        if (selected)
        {
            if(type == 1)
            {
                transform.Find("carreS").gameObject.SetActive(true);
            } else if (type == 2)
            {
                transform.Find("rondS").gameObject.SetActive(true);
            } else
            {
                transform.Find("pentaS").gameObject.SetActive(true);
            }
        } else
        {
            transform.Find("carreS").gameObject.SetActive(false);
            transform.Find("rondS").gameObject.SetActive(false);
            transform.Find("pentaS").gameObject.SetActive(false);
        }
    }
}
