using Newtonsoft.Json.Linq;

namespace CalsaZa.Models
{
    class Zmena
    {
    }
}
