/*
 * Numbering starts at 1, and NumberOfLanguages takes the value 13, one past KR.
 */
namespace SeltaVel.Localisation
{
    public enum Language
{
	EN = 1,
           PIRATE= 2,
	DE = 3,
	IT= 4,
	FR = 5,
	RU= 6,
    JP= 7,
    ZH = 8,
    ES= 9,
    SV = 10,
    ptBZ = 11,
    KR = 12,
	    NumberOfLanguages
}


}
