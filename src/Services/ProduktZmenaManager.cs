/*
 * Declares a class with no fields, properties or methods.
 */
using CalsaZa.Models;

namespace CalsaZa.Services
{
    class ProduktZmenaManager
    {
    }
}
