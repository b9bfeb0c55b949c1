/*
 * A plain data holder pairing a name with a numeric height.
 */
namespace CyveVel
{
    public class Person
    {
        public string Name { get; set; }
        public double Height { get; set; }
    }
}
