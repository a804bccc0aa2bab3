namespace TORVILOR
{
    /// <summary>
    /// What a Connector tells its owner. Called on the socket's thread, not the main thread.
    /// </summary>
    public interface IMsgReciever
    {
        void OnConnected(Connector connector, bool result);
        void OnMsgReaded(Connector connector, byte[] data);
        void OnSended(Connector connector, int bytesSent);
        void OnBroken(Connector connector, string e);
    }
}
