namespace CalsaZa.Models
{
    class ProduktStav
    {
    }
}
