using System.Collections.Generic;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Utils
{
    /// <summary>
    /// A simple static class used to store information for the user
    /// in between changes of screens.
    /// </summary>
    public static class UserInfoQueue
    {
        #region Members

        /// <summary>
        /// One queue shared across the whole application; Queue is not synchronised, so calls from
        /// several threads need outside locking.
        /// </summary>
        private static Queue<UserInfo> queue = new Queue<UserInfo>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Pushes a new message to the queue.
        /// </summary>
        /// <param name="msg">The message to push.</param>
        public static void PushMessage(UserInfo msg)
        {
            queue.Enqueue(msg);
        }

        /// <summary>
        /// Removes and returns the first message in the queue.
        /// </summary>
        /// <returns>The first message.</returns>
        public static UserInfo PopMessage()
        {
            // Throws InvalidOperationException when empty; check Count first.
            return queue.Dequeue();
        }

        /// <summary>
        /// Returns the number of messages in the queue.
        /// </summary>
        public static int Count
        {
            get
            {
                return queue.Count;
            }

        }

        #endregion
    }

    /// <summary>
    /// Class used to show user info on the users.
    /// </summary>
    public class UserInfo
    {

        #region Properties

        /// <summary>
        /// Returns the message.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Returns the level.
        /// </summary>
        public UserInfoLevel Level { get; private set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Creates an instance of UserInfo
        /// </summary>
        /// <param name="msg">The message.</param>
        /// <param name="lvl">The level.</param>
        public UserInfo(string msg, UserInfoLevel lvl)
        {
            this.Message = msg;
            this.Level = lvl;
        }
        #endregion
    }
}
