/*
 * Generic event handler signature taking a sender and MessageEventArgs of T.
 */
namespace TPPenUT
{
	public delegate void MessageEventHandler<T>(object sender, MessageEventArgs<T> e);
}
