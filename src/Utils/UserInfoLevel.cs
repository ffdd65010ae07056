/*
 * Message severity levels that rise with their value, from Debug 0 to Fatal 4.
 */
namespace SystemFrameworks.Utils
{
    public enum UserInfoLevel
    {
        Debug = 0, 
        Info = 1, 
        Warning =2, 
        Error = 3, 
        Fatal = 4 
    }
}
