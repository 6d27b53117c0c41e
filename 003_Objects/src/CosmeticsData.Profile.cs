/// <summary>
/// The cosmetics under the names the main manager uses, and the player's record that travels with them.
/// </summary>
public partial class CosmeticsData
{
    public int Victories;
    public int Defeats;
    public int Kills;
    public int Deaths;

    public string Hat { get => hat; set => hat = value; }
    public string Clothes { get => clothes; set => clothes = value; }
    public string Eyes { get => eyes; set => eyes = value; }
    public string Fart { get => fart; set => fart = value; }
    public string Pet { get => pet; set => pet = value; }
    public string Stinger { get => stinger; set => stinger = value; }
    public string Banner { get => banner; set => banner = value; }
    public string Card { get => card; set => card = value; }
    /// <summary>
    /// The colour palette: the feather index.
    /// </summary>
    public int Palette { get => feather; set => feather = value; }

    public CosmeticsData(string Hat, string Clothes, string Eyes, string Fart, string Pet, string Stinger, string Banner, string Card,
        int Palette, int Victories, int Defeats, int Kills, int Deaths)
        : this(Palette, Hat, Clothes, Eyes, Fart, Pet, Stinger, Banner, Card)
    {
        this.Victories = Victories;
        this.Defeats = Defeats;
        this.Kills = Kills;
        this.Deaths = Deaths;
    }
}
