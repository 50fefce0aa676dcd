namespace GalmeLix.BizPark.WFDesigner
{
    using GalmeLix.BizPark.Basic;

    /// <summary>
    /// 连接工厂
    /// </summary>
    public class ConnectorFactory
    {
        private WFProcessHandler m_Process;

        public ConnectorFactory(WFProcessHandler process)
        {
            this.m_Process = process;
        }

        /// <summary>
        /// A connector leaving a vote activity is a condition connector; any other starts as a
        /// follow connector.
        /// </summary>
        public ConnectorActivity CreateConnectorActivity(string name, string fromActivityName, string toActivityName)
        {
            if (this.m_Process.FindActivityByName(fromActivityName) is IWFVote)
            {
                ConnectorActivity connector = new ConditionConnectorActivity(name, fromActivityName, toActivityName);
                connector.Type = ConnectorType.CONDITION;
                return connector;
            }
            return new ConnectorActivity(name, fromActivityName, toActivityName);
        }

        /// <summary>
        /// Gives a connector of the class its type needs: FOLLOW and TIMEOUT a plain connector,
        /// every other type a condition connector. A connector already of that class is returned
        /// as is, so a condition keeps its filters.
        /// </summary>
        public ConnectorActivity RebuildConnectorActivity(ConnectorActivity connector)
        {
            bool condition = connector.Type != ConnectorType.FOLLOW && connector.Type != ConnectorType.TIMEOUT;
            if (connector is ConditionConnectorActivity == condition)
                return connector;
            ConnectorActivity result = condition
                ? new ConditionConnectorActivity(connector.Name, connector.FromActivity, connector.ToActivity)
                : new ConnectorActivity(connector.Name, connector.FromActivity, connector.ToActivity);
            result.Type = connector.Type;
            return result;
        }
    }
}
