using System;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.IO;
using GCSi.protocols;
using GCSi.protocols.applications;
using System.Collections.Generic;

namespace GSi.network {
    /// <summary>
    /// The serializer has to know every concrete type that can sit in the Object field; a type not
    /// listed here fails to serialize or deserialize.
    /// </summary>
    [XmlInclude(typeof(ObjectIdentifier))]
    [XmlInclude(typeof(ApplicationIdentifier))]
    [XmlInclude(typeof(ChatAppObject))]
    [XmlInclude(typeof(LoginIdentifier))]
    [XmlInclude(typeof(OkeyGameIdentifier))]
    [XmlInclude(typeof(OkeyPlayerIdentifier))]
    [XmlInclude(typeof(GenericContainer))]
    [XmlInclude(typeof(OkeyStartIdentifier))]
    [XmlInclude(typeof(OkeyTasIdentifier))]
    [XmlInclude(typeof(ClientIdentifier))]
    public struct xmlbody
    {
        public Object o;
        public int count;

        public xmlbody(Object o, int c)
        {
            this.o = o;
            this.count = c;
        }
    }

    internal class ClientXmlConnection : IDisposable
    {
        private const int BEGIN_RECEIVE = 3;
        private const int END_RECEIVE = 4;
        public const int headersize = 1024;

        public delegate void ObjectReceived(Object o);
        public delegate void ConnectionException(Exception e);
        public delegate void SocketFailure(SocketError e);

        public event ObjectReceived OnObjectReceived;
        public event ConnectionException OnConnectionException;
        /// <summary>
        /// Raised, after OnConnectionException, when the failure is the socket's own.
        /// </summary>
        public event SocketFailure OnSocketError;

        /// <summary>
        /// The send and receive buffers are fixed at this size; a message larger than this cannot
        /// fit in the buffer.
        /// </summary>
        private int streamsize = 10 * 1024; // 10 KB
        private int m_rstate;

        private byte[] buffer;
        private MemoryStream _stream;

        private Socket _socket;
        private ClientConnection _connection;
        private XmlSerializer _bodyserializer;

        private byte[] _inbuffer;
        private MemoryStream _instream;

        public ClientXmlConnection(Socket s)
        {
            _bodyserializer = new XmlSerializer(typeof(xmlbody));
            _socket = s;
            _connection = new ClientConnection(s);
            _connection.OnDataReceived += new ClientConnection.DataReceive(_connection_OnDataReceived);
            _connection.OnConnectionException += new ClientConnection.ConnectionException(_connection_OnConnectionException);
            _connection.OnDataSent += new ClientConnection.DataSent(_connection_OnDataSent);

            _inbuffer = new byte[streamsize];
            _instream = new MemoryStream(_inbuffer);
            _connection.SetBuffer(_inbuffer);

            buffer = new byte[streamsize];
            _stream = new MemoryStream(buffer);
        }

        private void _connection_OnConnectionException(Exception e)
        {
            if (OnConnectionException != null)
            {
                OnConnectionException(e);
            }
            if (e is SocketException && OnSocketError != null)
            {
                OnSocketError(((SocketException)e).SocketErrorCode);
            }
        }

        private void _connection_OnDataReceived(int count, int overflow)
        {
            try
            {
                if (OnObjectReceived != null)
                {
                    // The first 8 bytes of every message are a header, so the XML body starts at
                    // offset 8, matching where skipHeader positions the send stream.
                    _instream.Seek(8, SeekOrigin.Begin); // skip header            
                    // The body ends at a length computed from the number of receive chunks, for
                    // example (3 - 1) * MinReceiveAmount + overflow; trimming the stream keeps the
                    // deserializer from reading stale bytes beyond the message.
                    _instream.SetLength((count - 1) * _connection.MinReceiveAmount + overflow);
                    Object o = _bodyserializer.Deserialize(_instream);
                    // Restores the full length so the next receive can use the whole buffer.
                    _instream.SetLength(streamsize);

                    xmlbody b = (xmlbody)o;
                    // A list sent by SendObjectsAsync is delivered one object at a time, whatever
                    // its count.
                    if (b.o is List<Object>)
                    {
                        List<object> os = b.o as List<Object>;
                        foreach (Object o1 in os)
                            OnObjectReceived(o1);
                    }
                    else
                        OnObjectReceived(b.o);
                }
            }
            catch (Exception e)
            {
                if (OnConnectionException != null)
                {
                    OnConnectionException(e);
                }
            }
            finally
            {
                // Runs after success and after failure alike, so the next receive is issued unless
                // EndReceive was called.
                if (m_rstate == BEGIN_RECEIVE)
                {
                    ReceiveObjectAsync();
                }
            }
        }

        protected virtual void _connection_OnDataSent()
        {
        }

        private void skipHeader()
        {
            // Leaves the 8 header bytes untouched and starts the body after them; the buffer is
            // shared, so overlapping sends would overwrite each other.
            _stream.Seek(8, SeekOrigin.Begin);
        }

        private void addBody(Object data, int c)
        {
            xmlbody b = new xmlbody(data, c);
            _bodyserializer.Serialize(_stream, b);
        }

        public virtual void SendObjectAsync(Object data)
        {
            skipHeader();
            addBody(data, 1);

            // The length sent is the stream position, which covers the header plus the serialized
            // body.
            _connection.SendDataAsync(buffer, 0, (int)_stream.Position);
        }

        public virtual void SendObjectsAsync(List<Object> data)
        {
            skipHeader();
            addBody(data, data.Count);

            _connection.SendDataAsync(buffer, 0, (int)_stream.Position);
        }

        public void ReceiveObjectAsync()
        {
            _connection.ReceiveDataAsync();
        }

        public void BeginReceive()
        {
            m_rstate = BEGIN_RECEIVE;
            _connection.ReceiveDataAsync();
        }

        public void EndReceive()
        {
            m_rstate = END_RECEIVE;
        }

        public void Dispose()
        {
            _socket.Close();
        }

        protected virtual void NotifyException(Exception e)
        {
            if (OnConnectionException != null)
            {
                OnConnectionException(e);
            }
        }
    }

#if !SILVERLIGHT
    // Silverlight has no Semaphore; its client sends through ClientXmlConnection.
    internal class BufferedXmlConnection : ClientXmlConnection
    {
        private struct SendCouple
        {
            public Object data;
            public int type;

            public SendCouple(Object d, int t)
            {
                data = d;
                type = t;
            }
        }

        private Queue<SendCouple> m_sendQueue;
        private const int SENDING = 3;
        private const int NONE = 5;
        private int m_sendstate;
        private System.Threading.Semaphore buflock;

        public int SINGLE = 3;
        public int PLENTY = 4;

        public BufferedXmlConnection(Socket s)
            : base(s)
        {
            buflock = new System.Threading.Semaphore(1, 2);
            m_sendstate = NONE;
            m_sendQueue = new Queue<SendCouple>();
        }

        public override void SendObjectAsync(Object data)
        {
            // The check and the state change happen under the lock, so only one caller moves the
            // state from NONE to SENDING; the others queue.
            buflock.WaitOne();
            int previous = m_sendstate;
            if (m_sendstate == NONE)
                m_sendstate = SENDING;
            if (previous == SENDING)
            {
                m_sendQueue.Enqueue(new SendCouple(data, SINGLE));
                buflock.Release();
            }
            else
            {
                buflock.Release();
                try
                {
                    base.SendObjectAsync(data);
                }
                catch
                {
                    // A send that failed before it went out frees the connection for the next.
                    _connection_OnDataSent();
                    throw;
                }
            }
        }

        public override void SendObjectsAsync(List<Object> data)
        {
            buflock.WaitOne();
            int previous = m_sendstate;
            if (m_sendstate == NONE)
                m_sendstate = SENDING;
            if (previous == SENDING)
            {
                m_sendQueue.Enqueue(new SendCouple(data, PLENTY));
                buflock.Release();
            }
            else
            {
                buflock.Release();
                try
                {
                    base.SendObjectsAsync(data);
                }
                catch
                {
                    // A send that failed before it went out frees the connection for the next.
                    _connection_OnDataSent();
                    throw;
                }
            }
        }

        /// <summary>
        /// Once a send completes, the queue is taken out and cleared under the lock, then replayed
        /// outside it. The first replayed item starts a new send and the rest queue up again, so
        /// their order is kept.
        /// </summary>
        protected override void _connection_OnDataSent()
        {
            Queue<SendCouple> tsend = null;
            buflock.WaitOne();
            tsend = new Queue<SendCouple>(m_sendQueue);
            m_sendQueue.Clear();
            m_sendstate = NONE;
            buflock.Release();

            base._connection_OnDataSent();
            foreach(SendCouple s in tsend)
            {
                if (s.type == SINGLE)
                    SendObjectAsync(s.data);
                else
                    SendObjectsAsync(s.data as List<Object>);
            }
        }
    }
#endif
}
