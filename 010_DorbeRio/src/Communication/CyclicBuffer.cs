/*
 * A fixed 32000-byte ring buffer. Writers append bytes at the end index and readers take
 * fixed-size blocks from the start index, both under one lock. When the two indices are equal the
 * buffer counts as empty. numAvailableBytes reads the indices without taking the lock, and callers
 * use it to decide when a block is ready.
 */
using System;

namespace DorbeRio.Communication
{
    public class CyclicBuffer
    {
        #region fields
        private byte[] m_SerialBuffer;
        private byte[] m_DataReadBuf;
        /// <summary>
        /// Sets the length of both arrays and is the modulus for every index wrap.
        /// </summary>
        int SERIAL_BUFFER_SIZE = 32000;
        int m_StartSerialBufferIndex = 0;
        int m_EndSerialBufferIndex = 0;
        /// <summary>
        /// The minimum unread count that somethingInCycliceBufferFunction requires. In this class
        /// only clearCyclicCBuffer writes it, setting it back to 1.
        /// </summary>
        int m_NumberOfBytes2Read = 1;
        readonly object dataLock = new object();
        #endregion


        #region constractor
        public CyclicBuffer() {
            m_SerialBuffer = new byte[SERIAL_BUFFER_SIZE];
            m_DataReadBuf = new byte[SERIAL_BUFFER_SIZE];
        }
        #endregion

        /// <summary>
        /// When the end index has wrapped, the unread bytes run from start to the array end and
        /// then from 0 to end. Example: start 31990 and end 10 gives 32000 - 31990 + 10 = 20. Equal
        /// indices give 0.
        /// </summary>
        public int numAvailableBytes() {
            if (m_EndSerialBufferIndex > m_StartSerialBufferIndex)
                return (m_EndSerialBufferIndex - m_StartSerialBufferIndex);
            else if (m_EndSerialBufferIndex < m_StartSerialBufferIndex)
                return (SERIAL_BUFFER_SIZE - m_StartSerialBufferIndex + m_EndSerialBufferIndex);
            else return 0;
        }

        public bool somethingInCycliceBufferFunction() {
            lock (dataLock) {
                // Makes the same comparison as numAvailableBytes against m_NumberOfBytes2Read, but
                // under the lock. Equal indices fall through both branches and return false.
                if (((m_EndSerialBufferIndex > m_StartSerialBufferIndex) && ((m_EndSerialBufferIndex - m_StartSerialBufferIndex) >= m_NumberOfBytes2Read)) ||
                           ((m_EndSerialBufferIndex < m_StartSerialBufferIndex) && (((SERIAL_BUFFER_SIZE - m_StartSerialBufferIndex) + m_EndSerialBufferIndex) >= m_NumberOfBytes2Read))) {
                    return (true);
                }
                return (false);
            }
        }
        public void writeCycliceBuffer(int inLen, byte[] tempBuffer) {
            lock (dataLock) {
                // Each byte is stored and then the end index advances modulo the size, so index
                // 31999 is followed by 0. Writes never check how many bytes are still unread.
                for (int bufferIndx = 0; bufferIndx < inLen; bufferIndx++) {
                    m_SerialBuffer[m_EndSerialBufferIndex] = tempBuffer[bufferIndx];
                    m_EndSerialBufferIndex = (m_EndSerialBufferIndex + 1) % SERIAL_BUFFER_SIZE;
                }
            }
        }

        public byte[] readCycliceBuffer(int Length) {
            lock (dataLock) {
                // A block is taken only when at least Length bytes are unread. Otherwise an empty
                // array comes back and both indices stay as they were.
                if (((m_EndSerialBufferIndex > m_StartSerialBufferIndex) && ((m_EndSerialBufferIndex - m_StartSerialBufferIndex) >= Length)) ||
                   ((m_EndSerialBufferIndex < m_StartSerialBufferIndex) && (((SERIAL_BUFFER_SIZE - m_StartSerialBufferIndex) + m_EndSerialBufferIndex) >= Length))) {
                    int i = 0;
                    do {
                        // Bytes go through the shared scratch array m_DataReadBuf, and the start
                        // index wraps the same way as the end index.
                        m_DataReadBuf[i] = m_SerialBuffer[m_StartSerialBufferIndex];
                        m_StartSerialBufferIndex = (m_StartSerialBufferIndex + 1) % SERIAL_BUFFER_SIZE;
                        i++;
                    } while (i < Length);
                }
                else return new byte[0];
            }

            // The caller gets its own array of exactly Length bytes, not the scratch array.
            byte[] buf = new Byte[Length];
            Array.Copy(m_DataReadBuf, buf, Length);
            return buf;
        }
        /// <summary>
        /// Drops all unread bytes by setting both indices to 0, and restores the required count to
        /// 1.
        /// </summary>
        private void clearCyclicCBuffer() {
            lock (dataLock) {
                m_StartSerialBufferIndex = 0;
                m_EndSerialBufferIndex = 0;
                m_NumberOfBytes2Read = 1;
            }
        }
    }
}
