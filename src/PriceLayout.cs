/*
 * Places a price label and its currency icon side by side. The text width is measured from font
 * glyph advances, and both are repositioned whenever the label's vertices are marked dirty.
 */
using UnityEngine;
using UnityEngine.UI;


public class PriceLayout : MonoBehaviour
{
    [SerializeField]
    Text price;
    [SerializeField]
    Image ico;

    [SerializeField]
    float interval = 10;

    [SerializeField]
    Anchor anchor = Anchor.Center;

    void OnEnable()
    {
        price.RegisterDirtyVerticesCallback(OnValueChanged);
    }

    void OnDisable()
    {
        price.UnregisterDirtyVerticesCallback(OnValueChanged);
    }
    [Button]
    public string ButtonFun = "OnValueChanged";
    void OnValueChanged()
    {
        // Falls back to the first Text and Image among the children when the fields are unset.
        if (price == null)
            price = GetComponentInChildren<Text>();
        if (ico == null)
            ico = GetComponentInChildren<Image>();
        float textX = GetTextX();
        float iconX = ico.rectTransform.sizeDelta.x;
        float width = textX + iconX + interval;

        switch (anchor)
        {
            case Anchor.Center:
                // Center spreads the pair around zero: with text 40, icon 20 and interval 10 the
                // width is 70, the icon lands at -25 and the text at 15.
                ico.rectTransform.SetLocalPositionX((width - iconX) / (-2));
                price.rectTransform.SetLocalPositionX((width - textX) / 2);
                break;
            case Anchor.Left:
                // Left starts the text at zero and puts the icon after it: with the same sizes the
                // text sits at 20 and the icon at 60.
                ico.rectTransform.SetLocalPositionX(textX + interval + iconX / 2);
                price.rectTransform.SetLocalPositionX(textX / 2);
                break;
        }
    }


    float GetTextX()
    {
        CharacterInfo characterInfo;
        float sum = 0;
        // Glyphs must be in the font texture before GetCharacterInfo can report their advance.
        price.font.RequestCharactersInTexture(price.text, price.fontSize, price.fontStyle);
        for (int i = 0; i < price.text.Length; i++)
        {
            price.font.GetCharacterInfo(price.text[i], out characterInfo, price.fontSize);
            sum += characterInfo.advance;
        }
        return sum;
    }

    enum Anchor
    {
        Left,
        Center,
        Right
    }
}
