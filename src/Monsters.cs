/*
 * Monster kinds, with None at -1; infoBattle indexes enemy prefabs and settings by these values.
 */
using UnityEngine;

public enum Monsters
{
	None = -1,
	AcidCrab,
	AntiMage,
	Baloon,
	CompsognathusLittle,
	CompsognathusMother,
	EvilGenius,
	EvilWizard,
	Minion,
	PoisonSpider,
	PoisonSpiderLittle,
	Prog,
	Pteranodon,
	Summon,
	Summoner
}
