/// <summary>
/// Four named values in the order FANGKUAI, MEIHUA, HONGTAO, HEITAO, so they take 0 to 3.
/// </summary>
public enum CARDTYPE
{
    FANGKUAI,
    MEIHUA,
    HONGTAO,
    HEITAO
}
