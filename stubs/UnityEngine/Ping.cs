// Stand-in for Unity's Ping (UnityEngine): a real ICMP echo (System.Net.NetworkInformation) run in the background.
using System;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Ping
    {
        readonly string m_ip;
        volatile bool m_done;
        volatile int m_time = -1;

        // address: an IP address (as in Unity); a host name is resolved first.
        public Ping(string address)
        {
            m_ip = address ?? "";
            Task.Run(() => Run());
        }

        void Run()
        {
            try
            {
                IPAddress addr;
                if (!IPAddress.TryParse(m_ip, out addr))
                {
                    IPAddress[] found = Dns.GetHostAddresses(m_ip);
                    addr = found.Length > 0 ? found[0] : null;
                }
                if (addr != null)
                {
                    using (System.Net.NetworkInformation.Ping p = new System.Net.NetworkInformation.Ping())
                    {
                        System.Net.NetworkInformation.PingReply reply = p.Send(addr, 2000);
                        if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                            m_time = (int)reply.RoundtripTime;
                    }
                }
            }
            catch (Exception)
            {
                m_time = -1;
            }
            finally
            {
                m_done = true;
            }
        }

        public bool isDone
        {
            get { return m_done; }
        }

        // Round trip in milliseconds, -1 until done or when there was no reply.
        public int time
        {
            get { return m_done ? m_time : -1; }
        }

        public string ip
        {
            get { return m_ip; }
        }
    }
}
