/*
 * Decodes card integers, whose high nibble holds the suit and low nibble the rank, and puts the
 * matching sprites on UI images. Every setter shares the static CardsTexture cache: it looks up a
 * string key, and on a miss it loads through GetTexturePath and stores the result. SetCardValue
 * turns a card into a suit sprite name and a rank sprite name, then resolves both through
 * SetCardValueImagFormCaech, which prefixes the card style saved in PlayerPrefs. Each method uses
 * its own key pattern, so the same name can be cached under several keys.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardUtil {
    public static Dictionary<string, Sprite> CardsTexture = new Dictionary<string, Sprite>();

    /// <summary>
    /// Keeps only the high nibble, so 0x3A gives 0x30 and HONGTAO. Any other high nibble, including
    /// 0, falls back to FANGKUAI.
    /// </summary>
    public static CARDTYPE GetCardType(int val)
    {
        switch (0xF0 & val)
        {
            case 0x10:
                return CARDTYPE.FANGKUAI;
            case 0x20:
                return CARDTYPE.MEIHUA;
            case 0x30:
                return CARDTYPE.HONGTAO;
            case 0x40:
                return CARDTYPE.HEITAO;
        }
        return CARDTYPE.FANGKUAI;
    }

    /// <summary>
    /// Keeps only the low nibble, so the result is 0 to 15; for example, 0x3A gives 10.
    /// </summary>
    public static int GetCardValue(int val)
    {
        int num = 0x0F & val;
        return num;
    }

    /// <summary>
    /// Caps the rank at 10, so 0x1C (rank 12) counts as 10.
    /// </summary>
    public static int GetNiuNiuCardValue(int val)
    {
        int num = GetCardValue(val);
        num = (num > 10) ? 10 : num;
        return num;
    }

    public static void SetCardValue(UnityEngine.UI.Image cardBack, UnityEngine.UI.Image card, int value)
    {
        CARDTYPE type = GetCardType(value);
        string spriteName = GetCardValue(value).ToString();
        // FANGKUAI and HONGTAO add "_2" to the rank sprite name, so 0x3A becomes "10_2" while 0x4A
        // stays "10".
        string suitName = "fangkuai";
        switch (type)
        {
            case CARDTYPE.FANGKUAI:
                suitName = "fangkuai";
                spriteName = spriteName + "_2";
                break;

            case CARDTYPE.MEIHUA:
                suitName = "hua";
                break;

            case CARDTYPE.HONGTAO:
                suitName = "hongtao";
                spriteName = spriteName + "_2";
                break;

            case CARDTYPE.HEITAO:
                suitName = "heitao";
                break;
        }

        // The suit sprite goes on cardBack and the rank sprite on card, both under the current
        // card style.
        SetCardValueImagFormCaech(cardBack, suitName);
        SetCardValueImagFormCaech(card, spriteName);
        card.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the named back sprite from NiuNiu/Card/ and hides the card image that SetCardValue
    /// turned on.
    /// </summary>
    public static void ResSetCard(UnityEngine.UI.Image cardBack, UnityEngine.UI.Image card, string pokerBackName)
    {
        SetImagFormCaech(cardBack, pokerBackName);
        card.gameObject.SetActive(false);
    }

    public static void SetImagFormCaech(UnityEngine.UI.Image im, string spriteName)
    {
        Sprite sprite;
        // The ContainsKey check keeps Dictionary.Add from throwing on a name that is already
        // cached.
        if (CardsTexture.ContainsKey(spriteName))
        {
            CardsTexture.TryGetValue(spriteName, out sprite);
            im.sprite = sprite;
        }
        else
        {
            sprite = GetTexturePath("NiuNiu/Card/" + spriteName);
            CardsTexture.Add(spriteName, sprite);
            im.sprite = sprite;
        }
        
    }

    public static void SetCardValueImagFormCaech(UnityEngine.UI.Image im, string spriteName)
    {
        // If no style is saved, or it is empty, "Card1" is used. The style is part of the key, so
        // style "Card1" and name "10_2" cache as "Card1_10_2" and load from NiuNiu/Card1/10_2.
        // Changing the style therefore loads new sprites instead of reusing the old ones.
        string cardStyle = PlayerPrefs.GetString("NiuNiu_PaiMain_bg", string.Empty);
        Sprite sprite = null;
        if (cardStyle.Equals(string.Empty))
        {
            cardStyle = "Card1";
        }
        string key = cardStyle + "_" + spriteName;
        if (CardsTexture.ContainsKey(key))
        {
            CardsTexture.TryGetValue(key, out sprite);
            im.sprite = sprite;
        }
        else
        {
            sprite = GetTexturePath("NiuNiu/" +cardStyle + "/" + spriteName);
            CardsTexture.Add(key, sprite);
            im.sprite = sprite;
        }

    }

    /// <summary>
    /// The raw value, not decoded, picks both the back sprite and the number sprite that cardUp and
    /// cardDown share. The two key prefixes keep the sprites for one value apart.
    /// </summary>
    public static void SetChuoPaiCard(UnityEngine.UI.Image back, UnityEngine.UI.Image cardUp, UnityEngine.UI.Image cardDown, int value)
    {

        string keyBack = "CuoCardBack_" +value;
        Sprite sprite;
        if (CardsTexture.ContainsKey(keyBack))
        {
            CardsTexture.TryGetValue(keyBack, out sprite);
            back.sprite = sprite;
        }
        else
        {
            sprite = GetTexturePath("NiuNiu/CuoCard/"+value);
            CardsTexture.Add(keyBack, sprite);
            back.sprite = sprite;
        }

        string key = "CuoCardValue_" +value;
        if (CardsTexture.ContainsKey(key))
        {
            CardsTexture.TryGetValue(key, out sprite);
            cardUp.sprite = sprite;
            cardDown.sprite = sprite;
        }
        else
        {
            sprite = GetTexturePath("NiuNiu/CuoCard/nub_"+ value);
            CardsTexture.Add(key, sprite);
            cardDown.sprite = sprite;
            cardUp.sprite = sprite;
        }
    }

    /// <summary>
    /// Caches under the caller's spriteName, not the path, so a later call with the same name gets
    /// the cached sprite whatever path it passes.
    /// </summary>
    public static void SetImageFormCaechAbsolutePath(UnityEngine.UI.Image im, string spriteName,string path)
    {
        Sprite sprite;
        if (CardsTexture.ContainsKey(spriteName))
        {
            CardsTexture.TryGetValue(spriteName, out sprite);
            im.sprite = sprite;
        }
        else
        {
            sprite = GetTexturePath(path);
            CardsTexture.Add(spriteName, sprite);
            im.sprite = sprite;
        }

    }

    /// <summary>
    /// Each cache miss produces a new Object.Instantiate copy of the sprite returned by
    /// ResourceHelper.
    /// </summary>
    public static Sprite GetTexturePath(string path)
    {
        return UnityEngine.GameObject.Instantiate(ResourceHelper.GetInstance().LoadResourcesAsSprite(path));
    }
}
