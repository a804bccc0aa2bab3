/*
 * Wraps one TCP socket in the Begin/End async pattern. Connect's callback reports success and
 * starts a receive loop, and each received chunk is copied out before the next receive begins. The
 * volatile mClosed flag is shared by all the callbacks: Disconnect, a failed connect, or the first
 * failure sets it, and it is checked before each report.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;

namespace TORVILOR
{
    public delegate void EventSocketConnect(int sid, bool result);
    public delegate void EventSocketRead(int sid, Byte[] data);
    public delegate void EventSocketSend(int sid, int bytesSent);
    public delegate void EventSocketBroken(int sid, string e);

    /// <summary>
    /// One TCP connection of one session. Every callback runs on the socket's thread and carries
    /// the session id. After Disconnect nothing more is reported.
    /// </summary>
    public class ProtoSocket
    {
        private const int BUFFER_SIZE = 8192;

        /// <summary>
        /// These are public fields, not events, and they are invoked without a null check, so all
        /// four must be assigned before Connect.
        /// </summary>
        public EventSocketConnect OnConnectResult;
        public EventSocketRead OnReadResult;
        public EventSocketSend OnSendResult;
        public EventSocketBroken OnBrokenResult;

        private int mSessionId;
        private Socket mSocket;
        private byte[] mBuffer = new byte[BUFFER_SIZE];
        /// <summary>
        /// Volatile because Disconnect writes it on the caller's thread while the socket's callback
        /// threads read it.
        /// </summary>
        private volatile bool mClosed;

        public ProtoSocket(int sessionId)
        {
            mSessionId = sessionId;
        }

        public void Connect(string ip, int port)
        {
            try
            {
                // Parse accepts only a numeric IPv4 or IPv6 address; a host name throws here and
                // is reported as a failed connect.
                IPAddress address = IPAddress.Parse(ip);
                mSocket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                mSocket.BeginConnect(address, port, OnConnectCallback, null);
            }
            catch (Exception e)
            {
                ConnectFailed(e);
            }
        }

        public void Send(byte[] data, int length)
        {
            try
            {
                // The offset is always 0, so the data must start at index 0 of the array; the
                // completed send is reported through OnSendCallback.
                mSocket.BeginSend(data, 0, length, SocketFlags.None, OnSendCallback, null);
            }
            catch (Exception e)
            {
                Broken(e);
            }
        }

        public void Disconnect()
        {
            // Set before closing, so callbacks that fail once Close aborts pending operations see
            // the flag and stay silent.
            mClosed = true;
            if (mSocket != null)
            {
                // Shut down first, so the server sees an orderly close rather than a reset.
                if (mSocket.Connected)
                {
                    mSocket.Shutdown(SocketShutdown.Both);
                }
                mSocket.Close();
            }
        }

        private void OnConnectCallback(IAsyncResult ar)
        {
            try
            {
                mSocket.EndConnect(ar);
            }
            catch (Exception e)
            {
                ConnectFailed(e);
                return;
            }
            // A Disconnect during the connect suppresses both the success report and the read
            // loop.
            if (mClosed)
            {
                return;
            }
            OnConnectResult(mSessionId, true);
            BeginRead();
        }

        private void BeginRead()
        {
            try
            {
                mSocket.BeginReceive(mBuffer, 0, mBuffer.Length, SocketFlags.None, OnReadCallback, null);
            }
            catch (Exception e)
            {
                Broken(e);
            }
        }

        private void OnReadCallback(IAsyncResult ar)
        {
            int length;
            try
            {
                length = mSocket.EndReceive(ar);
            }
            catch (Exception e)
            {
                Broken(e);
                return;
            }
            // A zero-length receive is how the peer's orderly close shows up.
            if (length <= 0)
            {
                Broken("[Socket] 连接已断开，原因：服务器关闭了连接");
                return;
            }
            if (mClosed)
            {
                return;
            }
            // The buffer is reused by the next read, so each chunk is handed on as its own copy.
            byte[] data = new byte[length];
            Array.Copy(mBuffer, data, length);
            OnReadResult(mSessionId, data);
            // The next receive starts only after the handler returns, so chunks arrive one at a
            // time and in order; each chunk is whatever TCP delivered, not a whole message.
            BeginRead();
        }

        private void OnSendCallback(IAsyncResult ar)
        {
            int bytesSent;
            try
            {
                bytesSent = mSocket.EndSend(ar);
            }
            catch (Exception e)
            {
                Broken(e);
                return;
            }
            if (!mClosed)
            {
                OnSendResult(mSessionId, bytesSent);
            }
        }

        private void ConnectFailed(Exception e)
        {
            if (mClosed)
            {
                return;
            }
            // Marked closed so that a later Broken or ConnectFailed from the same socket stays
            // silent.
            mClosed = true;
            if (mSocket != null)
            {
                mSocket.Close();
            }
            Debug.LogError("[Socket] 连接服务器失败，原因：" + e.Message);
            OnConnectResult(mSessionId, false);
        }

        private void Broken(Exception e)
        {
            Broken("[Socket] 连接已断开，原因：" + e.Message);
        }

        private void Broken(string reason)
        {
            // Reported once, whichever of the read and the send fails first.
            if (mClosed)
            {
                return;
            }
            // Set before Close and before the report, so an operation that fails because of that
            // Close returns at the check above.
            mClosed = true;
            mSocket.Close();
            OnBrokenResult(mSessionId, reason);
        }
    }
}
