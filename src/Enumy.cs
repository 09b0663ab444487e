/*
 * Named choices for a column's slot, its contents, its value type and its sort direction.
 */
namespace DaneKolDoZestBlok
{
    public enum eIDKolumny
    {
        Kol1, Kol2, Kol3, Kol4, Kol5, Kol6, Kol7, Kol8, Kol9, Kol10
    }

    public enum eTypDanychWKolumnie
    {
        Pusta, Atrybut, Formula
    }

    public enum eTypZmiennej
    {
        String, Double
    }

    public enum eKierunekSortowania
    {
        Rosnacy, Malejacy
    }
}
