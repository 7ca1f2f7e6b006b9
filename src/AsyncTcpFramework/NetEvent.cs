/*
 * Event signature passing a sender object and NetEventArgs.
 */
namespace AsyncTcpFramework
{
    public delegate void NetEvent(object sender, NetEventArgs e);
}
