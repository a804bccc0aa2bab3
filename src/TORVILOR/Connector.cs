/*
 * Wraps a ProtoSocket connection and forwards its connect, read, send and break events to the
 * IMsgReciever given to Initialize. Initialize must run before Connect, because every handler
 * calls that receiver.
 */
using UnityEngine;
using System;

namespace TORVILOR
{
    public class Connector
    {
        private IMsgReciever _interfaceMsgReciever;
        protected int mSessionId;
        protected bool mConnected;
        protected ProtoSocket mClient;

        public void Initialize(IMsgReciever reciever)
        {
            _interfaceMsgReciever = reciever;
            mConnected = false;
        }

        public void Connect(string ip, int port)
        {
            // Each Connect uses a new session id and disconnects any older socket before creating
            // the new one.
            mSessionId++;
            mConnected = false;

            if(mClient != null)
            {
                mClient.Disconnect();
            }

            mClient = new ProtoSocket(mSessionId);
            mClient.OnConnectResult = OnConnected;
            mClient.OnBrokenResult = OnBroken;
            mClient.OnReadResult = OnReaded;
            mClient.OnSendResult = OnSended;

            mClient.Connect(ip, port);
        }

        public void Send(byte[] data)
        {
            // Sending needs a successful connect result. Before that, after a break, or for null
            // or empty data, the data is dropped and an error is logged.
            if (mConnected && data != null && data.Length > 0)
            {
                mClient.Send(data, data.Length);
            }
            else
            {
                Debug.LogError("[Socket] 无法发送数据，原因：未成功连接服务器 或 数据包为空！");
            }
        }

        protected virtual void OnConnected(int sid, bool result)
        {
            // mConnected follows the result, so a failed connect keeps Send blocked.
            mConnected = result;
            _interfaceMsgReciever.OnConnected(this, result);
        }

        protected virtual void OnReaded(int sid, Byte[] data)
        {
            _interfaceMsgReciever.OnMsgReaded(this, data);
        }

        protected virtual void OnSended(int sid, int bytesSent)
        {
            _interfaceMsgReciever.OnSended(this, bytesSent);
        }

        protected virtual void OnBroken(int sid, string e)
        {
            Debug.LogError(e);
            _interfaceMsgReciever.OnBroken(this, e);
            // The flag is cleared only after the receiver is notified, so Send is blocked from
            // here until a later successful connect.
            mConnected = false;
        }
    }
}
