/*
 * Single-method sink that accepts a string to be written somewhere.
 */
namespace SystemFrameworks.Interfaces
{
    public interface IStringWriter
    {
        void WriteString(string s); 
    }
}
