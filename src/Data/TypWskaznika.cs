/*
 * Indicator kinds that decide how Calculator parses and compares values.
 */
namespace Prinebex.Features.Data
{
    public enum TypWskaznika
    {
        Nieokreslony,
        Procenty,
        Liczba,
        Tekst
    }
}
