/// <summary>
/// Resource kinds by number; pairs such as Gold and Money share one value.
/// </summary>
public enum GameResources {
None=-1,
Ammunition = 4,
Apples = 2,
EnergyPoition = 3,
Exp = 1,
Fireball = 5,
FireballScroll = 5,
Gold = 0,
HealingSalve = 6,
Money = 0,
Reagent = 7,
Reagent_ico = 7,
};
