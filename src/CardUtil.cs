using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One static cache is shared by every caller and keyed by name, and entries are never removed.
/// </summary>
public class CardUtil {
    public static Dictionary<string, Sprite> CardsTexture = new Dictionary<string, Sprite>();

    /// <summary>
    /// The high nibble holds the suit and the low nibble the rank. Example: 0x3C gives HONGTAO,
    /// rank 12. Unknown suits fall back to FANGKUAI.
    /// </summary>
    public static CARDTYPE GetCardType(int val)
    {
        switch ((240 & val))
        {
            case 16:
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

    public static int GetCardValue(int val)
    {
        int num = 15 & val;
        return num;
    }

    /// <summary>
    /// Ranks above 10 count as 10. Example: 0x2D scores 10.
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
        string str2 = "fangkuai";
        // Diamond and heart rank images use a "_2" name, while clubs and spades use the bare rank.
        // The back image gets the suit and the card image gets the rank.
        switch (type)
        {
            case CARDTYPE.FANGKUAI:
                str2 = "fangkuai";
                spriteName = spriteName + "_2";
                break;

            case CARDTYPE.MEIHUA:
                str2 = "hua";
                break;

            case CARDTYPE.HONGTAO:
                str2 = "hongtao";
                spriteName = spriteName + "_2";
                break;

            case CARDTYPE.HEITAO:
                str2 = "heitao";
                break;
        }

        SetCardValueImagFormCaech(cardBack, str2);
        SetCardValueImagFormCaech(card, spriteName);
        card.gameObject.SetActive(true);
    }

    /// <summary>
    /// This shows the back image from the shared Card folder and hides the rank image.
    /// </summary>
    public static void ResSetCard(UnityEngine.UI.Image cardBack, UnityEngine.UI.Image card, string pokerBackName)
    {
        SetImagFormCaech(cardBack, pokerBackName);
        card.gameObject.SetActive(false);
    }

    public static void SetImagFormCaech(UnityEngine.UI.Image im, string spriteName)
    {
        Sprite sprite;
        // The key is the bare sprite name, which SetImageFormCaechAbsolutePath shares, so
        // whichever loads a name first wins.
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
        // The card style is read on every call, and an empty setting falls back to "Card1". The
        // style prefix keeps styles apart: "Card1_5_2" loads NiuNiu/Card1/5_2.
        string mCardName = PlayerPrefs.GetString("NiuNiu_PaiMain_bg", string.Empty);
        Sprite sprite = null;
        if (mCardName.Equals(string.Empty))
        {
            mCardName = "Card1";
        }
        string key = mCardName + "_" + spriteName;
        if (CardsTexture.ContainsKey(key))
        {
            CardsTexture.TryGetValue(key, out sprite);
            im.sprite = sprite;
        }
        else
        {
            sprite = GetTexturePath("NiuNiu/" +mCardName + "/" + spriteName);
            CardsTexture.Add(key, sprite);
            im.sprite = sprite;
        }

    }

    public static void SetChuoPaiCard(UnityEngine.UI.Image back, UnityEngine.UI.Image cardUp, UnityEngine.UI.Image cardDown, int value)
    {

        // Back and number images use separate keys. Both number images get the same sprite.
        string keyBack = "CuoCardBack_" +value;
        Sprite spFront;
        if (CardsTexture.ContainsKey(keyBack))
        {
            CardsTexture.TryGetValue(keyBack, out spFront);
            back.sprite = spFront;
        }
        else
        {
            spFront = GetTexturePath("NiuNiu/CuoCard/"+value);
            CardsTexture.Add(keyBack, spFront);
            back.sprite = spFront;
        }

        string key = "CuoCardValue_" +value;
        if (CardsTexture.ContainsKey(key))
        {
            CardsTexture.TryGetValue(key, out spFront);
            cardUp.sprite = spFront;
            cardDown.sprite = spFront;
        }
        else
        {
            spFront = GetTexturePath("NiuNiu/CuoCard/nub_"+ value);
            CardsTexture.Add(key, spFront);
            cardDown.sprite = spFront;
            cardUp.sprite = spFront;
        }
    }

    /// <summary>
    /// The key is spriteName, not path, so a later call with the same name but another path gets
    /// the first sprite.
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

    public static Sprite GetTexturePath(string path)
    {
        // Each cache miss clones the loaded sprite, and the cache keeps one clone per key.
        return UnityEngine.GameObject.Instantiate(ResourceHelper.GetInstance().LoadResourcesAsSprite(path)) as Sprite;
    }
}
