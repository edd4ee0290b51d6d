/*
 * Checks small helpers: CardUtil's card decoding and the way it sets images through the
 * CardsTexture cache, TextSpacing's mesh change, and components that hide, destroy or set render
 * queues over time. Sprites are registered with EngineHost.AddResource under the paths the helpers
 * load, each named by its path, so a clone's name shows which resource was used. Each test resets
 * EngineHost first where it relies on scene or resource state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CardUtil;

public class HelperTests
{
    static Sprite Res(string path)
    {
        Sprite s = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
        EngineHost.AddResource(path, s);
        return s;
    }

    /// <summary>
    /// Gives suit, face value and niu value at once; in the cases below faces 12 and 13 score 10
    /// and an ace scores 1.
    /// </summary>
    static (CARDTYPE, int, int) Card(int v) => (GetCardType(v), GetCardValue(v), GetNiuNiuCardValue(v));

    static Image Img() => new GameObject().AddComponent<Image>();

    [Fact]
    public void CardAndSpriteUtilSetImagesThroughTheCache()
    {
        Assert.Equal((CARDTYPE.HONGTAO, 12, 10), Card(0x3C));
        Assert.Equal((CARDTYPE.MEIHUA, 13, 10), Card(0x2D));
        Assert.Equal((CARDTYPE.FANGKUAI, 1, 1), Card(0x11));
        Assert.Equal((CARDTYPE.HEITAO, 10, 10), Card(0x4A));
        Assert.Equal(CARDTYPE.FANGKUAI, GetCardType(0x5A));

        // Resetting the engine and clearing the static cache makes the first SetCardValue load
        // fresh clones.
        EngineHost.Reset();
        CardsTexture.Clear();
        Application.persistentDataPath = Play.TempDir();
        foreach (string p in new[] { "Card1/hongtao", "Card1/12_2", "Card1/hua", "Card1/13", "Card1/fangkuai", "Card1/1_2", "Card2/heitao", "Card2/10", "Card/back1", "CuoCard/17", "CuoCard/nub_17" })
            Res("NiuNiu/" + p).name = p;
        Image back = Img(), card = Img();
        card.gameObject.SetActive(false);
        SetCardValue(back, card, 0x3C);
        // With no saved style the Card1 set is used, and the hidden card image is switched on.
        Assert.Equal(("Card1/hongtao(Clone)", "Card1/12_2(Clone)", true), (back.sprite.name, card.sprite.name, card.gameObject.activeSelf));
        Sprite first = card.sprite;
        Image back2 = Img(), card2 = Img();
        SetCardValue(back2, card2, 0x3C);
        // A hit gives the cached clone again, a miss would clone anew.
        Assert.Same(first, card2.sprite);
        Assert.Same(back.sprite, back2.sprite);
        // The cache key joins folder and file name with an underscore, as in Card1_12_2.
        Assert.Same(first, CardsTexture["Card1_12_2"]);
        SetCardValue(back2, card2, 0x2D);
        Assert.Equal(("Card1/hua(Clone)", "Card1/13(Clone)"), (back2.sprite.name, card2.sprite.name));
        SetCardValue(back2, card2, 0x11);
        Assert.Equal(("Card1/fangkuai(Clone)", "Card1/1_2(Clone)"), (back2.sprite.name, card2.sprite.name));

        ResSetCard(back, card, "back1");
        // ResSetCard shows the named back sprite and hides the card image.
        Assert.Equal(("Card/back1(Clone)", false), (back.sprite.name, card.gameObject.activeSelf));

        Image up = Img(), down = Img();
        SetChuoPaiCard(back, up, down, 17);
        Assert.Equal(("CuoCard/17(Clone)", "CuoCard/nub_17(Clone)"), (back.sprite.name, up.sprite.name));
        // The up and down images get one shared sprite.
        Assert.Same(up.sprite, down.sprite);

        // The style comes from the saved PlayerPrefs.
        Application.persistentDataPath = Play.TempDir();
        // A fresh PlayerPrefs folder with the style set to Card2 switches the set used.
        PlayerPrefs.SetString("NiuNiu_PaiMain_bg", "Card2");
        SetCardValue(back, card, 0x4A);
        Assert.Equal(("Card2/heitao(Clone)", "Card2/10(Clone)", true), (back.sprite.name, card.sprite.name, card.gameObject.activeSelf));

        Sprite on = Res("Textures/sound_on");
        Res("LangRenSha/TongYong/xingxiang");
        back.SetImageFormLocal("sound_on", "Textures/");
        Assert.Same(on, back.overrideSprite);
        // The default icon is cached under Lang_RenWu_Icon and named defaultIcon.
        SpriteUtil.SetLangPlayerDefaultIcon(card);
        Assert.Same(CardsTexture["Lang_RenWu_Icon"], card.sprite);
        Assert.Equal("defaultIcon", card.sprite.name);
    }

    [Fact]
    public void TextSpacingMovesLaterCharactersOfEachLine()
    {
        EngineHost.Reset();
        var go = new GameObject();
        go.AddComponent<Text>().text = "ab\ncd";
        var ts = go.AddComponent<TextSpacing>();
        ts._textSpacing = 2;
        // Expected x: character c's quad at c * 10, vertex k at + k, streamed as 0,1,2,2,3,0.
        float[] Xs(int spacing) => Enumerable.Range(0, 30).Select(i => i / 6 * 10 + new[] { 0, 1, 2, 2, 3, 0 }[i % 6] + spacing * new[] { 0, 1, 2, 0, 1 }[i / 6] + 0f).ToArray();
        float[] Run(int quads)
        {
            var vh = new VertexHelper();
            for (int c = 0; c < quads; c++)
                vh.AddUIVertexQuad(new[] { 0, 1, 2, 3 }.Select(k => new UIVertex { position = new Vector3(c * 10 + k, k, 0) }).ToArray());
            ts.ModifyMesh(vh);
            var stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            return stream.Select(v => v.position.x).ToArray();
        }
        Assert.Equal(Xs(2), Run(5));
        // Disabled, the component leaves the mesh as built; with no quads, no vertices come out.
        ts.enabled = false;
        Assert.Equal(Xs(0), Run(5));
        ts.enabled = true;
        Assert.Empty(Run(0));
    }

    [Fact]
    public void SmallHelpersWorkAsTheirCallersExpect()
    {
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", GameMd5.StringToMd5("abc"));
        Assert.IsType<System.Text.StringBuilder>(DomainAccess.getObject("System.Text.StringBuilder"));
        Assert.Null(DomainAccess.getObject("No.Such.Type"));
        string gif = Path.Combine(Play.TempDir(), "a.gif");
        File.WriteAllText(gif, "GIF89a");
        Assert.Equal("7173", MyTypeHelper.CheckTrueFileName(gif));
        // On a platform other than iPhone, the camera and album calls must return without
        // throwing.
        Assert.NotEqual(RuntimePlatform.IPhonePlayer, Application.platform);
        IOSHelper._Instance.OpenCamera();
        IOSHelper._Instance.OpenAlbum();
    }

    [Fact]
    public void ObjectHelpersShowHideDestroyAndSetRenderQueue()
    {
        EngineHost.Reset();
        var hide = new GameObject().AddComponent<GameObjectHelper>();
        var gone = new GameObject().AddComponent<GameObjectHelper>();
        var paomadeng = new GameObject("Paomadeng").AddComponent<GameObjectHelper>();
        hide.HideMe();
        Assert.False(hide.gameObject.activeSelf);
        hide.ShowMe();
        Assert.True(hide.gameObject.activeSelf);
        // At 0.4 s all three are still present; by 0.6 s the plain helper is hidden, the
        // destroying one is gone, and the one named Paomadeng is hidden rather than destroyed.
        hide.SetTimeOutHide(0.5f);
        gone.SetTimeOutHide(0.5f, true);
        paomadeng.SetTimeOutHide(0.5f, true);
        Play.Wait(0.4f);
        Assert.True(hide.gameObject.activeSelf && gone != null && paomadeng.gameObject.activeSelf);
        Play.Wait(0.2f);
        Assert.Equal((false, true, false), (hide.gameObject.activeSelf, gone == null, paomadeng == null));
        Assert.False(paomadeng.gameObject.activeSelf);

        var sr = new GameObject().AddComponent<SpriteRenderer>();
        var cp = sr.gameObject.AddComponent<ControlParticle>();
        var once = new GameObject().AddComponent<SpriteRenderer>();
        var cpOnce = once.gameObject.AddComponent<ControlParticle>();
        cp.renderQueue = 4000;
        cpOnce.runOnlyOnce = true;
        Play.Wait(1 / 60f);
        // Left unset, the second renderQueue ends up 30000, and runOnlyOnce disables its component
        // after one frame while the other stays enabled.
        Assert.Equal((4000, 30000, true, false), (sr.sharedMaterial.renderQueue, once.sharedMaterial.renderQueue, cp.enabled, cpOnce.enabled));

        var effect = new GameObject().AddComponent<AutoDestroyEffct>();
        var child = new GameObject();
        child.transform.SetParent(effect.transform);
        child.AddComponent<ParticleSystem>();
        // The effect with a ParticleSystem child is still present at 0.9 s and is destroyed with
        // its child by 1.1 s.
        Play.Wait(0.9f);
        Assert.True(effect != null);
        Play.Wait(0.2f);
        Assert.True(effect == null && child == null);
    }
}
