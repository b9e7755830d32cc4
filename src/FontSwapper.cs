/*
 * Builds a second copy of a UI text next to the original. Init clones this GameObject as a sibling
 * at the original's index, which places the clone just before it in sibling order. It gives the
 * original the first material and the clone the second material, a set font, a set size and the
 * text passed through Reverse. When the clone carries a Localizable component, its text comes from
 * the English string for that key, and the component is removed. Hide only deactivates the clone.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseMaterialSwapper : MonoBehaviour
{
    public abstract void Init(Material mat1, Material mat2);
    public abstract void Hide();
}

[RequireComponent(typeof(Text))]
[RequireComponent(typeof(UIMeshSubdivisionEffect))]
public class FontSwapper : BaseMaterialSwapper
{
    [SerializeField]
    private Font    _font;

    [SerializeField]
    private int     _fontSize = 8;

    private GameObject      _copy;

    public override void Init(Material mat1, Material mat2)
    {
        // Each call replaces the earlier clone instead of stacking more copies.
        if(null != _copy)
        {
            Destroy(_copy);
        }

        _copy       = Instantiate(gameObject, transform.parent)
                      as GameObject;

        int     index   = transform.GetSiblingIndex();

        _copy.transform.SetSiblingIndex(index);

        Text    text1   = GetComponent<Text>();

        text1.material  = mat1;

        string  txt     = text1.text;
        // The Localizable is looked up on the clone, so destroying it leaves the original's
        // localization untouched.
        var     lhook   = _copy.GetComponent<Localization.Localizable>();

        if(null != lhook)
        {
            string  key     = lhook.key;

            txt             = LocalizationManager.I.GetString(key,
                                                              SystemLanguage.English);

            Destroy(lhook);
        }

        Text    text2   = _copy.GetComponent<Text>();

        text2.material  = mat2;
        text2.font      = _font;
        text2.fontSize  = _fontSize;
        text2.text      = txt.Reverse();

        var     rhook   = _copy.GetComponent<UnityEngine.UI.LayoutElement>();

        if(null != rhook)
        {
            // Without ignoreLayout a layout group would reposition the clone, so it is pulled out
            // of layout and set to the original's local position.
            rhook.ignoreLayout    = true;
            _copy.transform.localPosition
                                  = transform.localPosition;
        }
    }

    public override void Hide()
    {
        if(null != _copy)
        {
            // The clone is deactivated, not destroyed, and the next Init destroys it.
            _copy.SetActive(false);
        }
    }
}
