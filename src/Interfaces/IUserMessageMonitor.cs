/*
 * Shows the user a heading and message, optionally with a url.
 */
namespace SystemFrameworks.Interfaces
{
	public interface IUserMessageMonitor
	{
		void ShowMessage(string heading, string message); 
        void ShowMessage(string heading, string message, string url); 
	}
}
