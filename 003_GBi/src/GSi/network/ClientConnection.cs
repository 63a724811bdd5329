/*
 * Sends and receives messages over a socket in fixed 2048-byte blocks, each message starting with
 * an eight-byte header that holds the block count and the length modulo 2048. Sends and receives
 * both complete through one handler, which continues a partial block, asks for the next block, or
 * raises the sent, received or exception events. SetBuffer must be called before ReceiveDataAsync,
 * and the receive counters carry across all blocks of one message.
 */
using System;
using System.Net.Sockets;

namespace GSi.network
{
    class ClientConnection
    {
        private ClientStreamConnection _stream;

        public delegate void ConnectionException(Exception e);
        public event ConnectionException OnConnectionException;

        public delegate void DataSent();
        public event DataSent OnDataSent;

        /// <summary>
        /// Raised once a whole message is in the buffer; the first argument is the number of
        /// 2048-byte blocks and the second is the remainder from the header.
        /// </summary>
        public delegate void DataReceive(int count, int overflow);
        public event DataReceive OnDataReceived;

        int m_minReceiveAmount = 2048;

        int m_scoefficent = 0;

        byte[] m_rbuffer;
        /// <summary>
        /// Receive state: the header's remainder, the header's block count, and the blocks
        /// completed so far, all reset by ReceiveDataAsync.
        /// </summary>
        int m_roverflow, m_rcoefficent, m_rblocks;

        public ClientConnection(Socket s)
        {
            _stream = new ClientStreamConnection(s);
            _stream.Completed += new ClientStreamConnection.CompletedEventHandler(_stream_Completed);
        }

        /// <summary>
        /// Overwrites the first eight bytes at offset with the header, so the caller must reserve
        /// them, and data must hold at least 2048 × blocks bytes from offset. Example: count 5000
        /// gives 5000/2048+1 = 3 blocks and remainder 904, so 6144 bytes are sent.
        /// </summary>
        public void SendDataAsync(byte[] data, int offset, int count)
        {
            m_scoefficent = count / m_minReceiveAmount + 1;

            int overflow = count % m_minReceiveAmount;

            byte[] conv_array;
            conv_array = BitConverter.GetBytes(m_scoefficent);
            // The first pass writes the block count at offset, then switches to the remainder,
            // which the second pass writes at offset+4.
            for (int i = 0; i < 8; i += 4)
            {
                data[offset + i] = conv_array[0];
                data[offset + 1 + i] = conv_array[1];
                data[offset + 2 + i] = conv_array[2];
                data[offset + 3 + i] = conv_array[3];
                conv_array = BitConverter.GetBytes(overflow);
            }

            _stream.SendBytesAsync(data, offset, m_minReceiveAmount * m_scoefficent);
        }

        public void SetBuffer(byte[] buffer)
        {
            m_rbuffer = buffer;
        }

        public void ReceiveDataAsync()
        {
            m_rblocks = 0;
            m_rcoefficent = 0;
            m_roverflow = 0;
            // Only the first block is requested here; the header in it decides how many more
            // follow.
            _stream.ReceiveBytesAsync(m_rbuffer, 0, m_minReceiveAmount);
        }

        void _stream_Completed(SocketAsyncEventArgs e)
        {
            // A receive of 0 bytes means the peer closed the connection.
            if (e.SocketError == SocketError.Success && (e.BytesTransferred > 0 || e.LastOperation != SocketAsyncOperation.Receive))
            {
                if (e.LastOperation == SocketAsyncOperation.Receive && e.BytesTransferred < e.Count)
                {
                    // A block may arrive in pieces: the rest is received into the same place.
                    _stream.ReceiveBytesAsync(m_rbuffer, e.Offset + e.BytesTransferred, e.Count - e.BytesTransferred);
                }
                else if (e.LastOperation == SocketAsyncOperation.Receive)
                {
                    //OnBytesReceive
                    _stream_OnBytesReceive();
                }
                else if (e.LastOperation == SocketAsyncOperation.Send)
                {
                    //OnBytesSend
                    _stream_OnBytesSent();
                }
            }
            else
            {
                // A closed connection is told as a reset, so that every failure carries its
                // SocketError.
                if (OnConnectionException != null)
                    OnConnectionException(new SocketException((int)(e.SocketError == SocketError.Success ? SocketError.ConnectionReset : e.SocketError)));
            }
        }

        void _stream_OnBytesSent()
        {
            if (OnDataSent != null)
                OnDataSent();
        }

        void _stream_OnBytesReceive()
        {
            try
            {
                if (m_rcoefficent == 0)
                {
                    m_rcoefficent = BitConverter.ToInt32(m_rbuffer, 0);
                    m_roverflow = BitConverter.ToInt32(m_rbuffer, 4);
                    // Rejects more than ten blocks, or a count that would not fit the buffer,
                    // before any further block is read into it.
                    if (m_rcoefficent < 1 || m_rcoefficent > 10 || (long)m_minReceiveAmount * m_rcoefficent > m_rbuffer.Length)
                        throw new Exception("Coefficent overflow");
                    if (m_roverflow < 0 || m_roverflow >= m_minReceiveAmount)
                        throw new Exception("Overflow out of range");
                }
                m_rblocks++;
                if (m_rblocks != m_rcoefficent)
                {
                    // Each next block lands right after the previous one, at 2048 × blocks
                    // completed.
                    _stream.ReceiveBytesAsync(m_rbuffer, m_minReceiveAmount * m_rblocks, m_minReceiveAmount);
                }
            }
            catch (Exception e)
            {
                if (OnConnectionException != null)
                    OnConnectionException(e);
            }
            // Checking the coefficient keeps a rejected zero header, which leaves the block count
            // at 0, from looking complete.
            if (m_rcoefficent > 0 && m_rblocks == m_rcoefficent)
                if (OnDataReceived != null)
                    OnDataReceived(m_rcoefficent, m_roverflow);
        }

        /// <summary>
        /// The block size, for callers sizing send arrays and the receive buffer.
        /// </summary>
        public int MinReceiveAmount
        {
            get { return m_minReceiveAmount; }
        }
    }
}
