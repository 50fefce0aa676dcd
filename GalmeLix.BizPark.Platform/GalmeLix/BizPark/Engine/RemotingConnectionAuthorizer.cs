/*
 * Decides whether a remoting connection is accepted. When the configured firewall setting is off,
 * every endpoint passes. When it is on, the host part of the endpoint must load as a WFTrustClient
 * record. Rejected hosts are logged. Identity checks accept every caller.
 */
using System;
using System.Net;
using System.Security.Principal;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using GalmeLix.BizPark.Basic;

namespace GalmeLix.BizPark.Engine
{
    internal sealed class RemotingConnectionAuthorizer : IAuthorizeRemotingConnection
    {
        #region IAuthorizeRemotingConnection 成员

        bool IAuthorizeRemotingConnection.IsConnectingEndPointAuthorized(EndPoint endPoint)
        {
            if (!WFConfiguration.Instance.Firewall)
            {
                return true;
            }
            ISession session = DBSessionFactory.GetGlobalFactory().CreateSoonSession();
            try
            {
                object client = session.Load(typeof(WFTrustClient), endPoint.ToString().Split(new char[] { ':' })[0], true);
                if (client == null)
                {
                    Logger.Write(StringDecoder.GetString(50538367) + endPoint.ToString());
                    return false;
                }
                return true;
            }
            catch
            {
                // Any failure during the lookup denies the connection instead of letting it
                // through.
                return false;
            }
            finally
            {
                // Returns the session to the factory on every path, including both early returns
                // and the catch.
                DBSessionFactory.GetGlobalFactory().ReclaimSession(ref session);
            }
        }

        bool IAuthorizeRemotingConnection.IsConnectingIdentityAuthorized(IIdentity connectingIdentity)
        {
            return true;
        }

        #endregion
    }
}
