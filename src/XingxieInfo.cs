/// <summary>
/// One certificate star record, as the bundled table and the server give it.
/// </summary>
public class XingxieInfo
{
    public string hip;
    public string name;
    public string anniversary;
    public string constellation;
    public float mag;
    public int skin;
    public string ra;
    public string dec;
    public string words;
}
