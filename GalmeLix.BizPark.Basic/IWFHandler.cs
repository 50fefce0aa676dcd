/*
 * Contract for workflow event handlers: Execute processes one WFEvent.
 */
namespace GalmeLix.BizPark.Basic {
    public interface IWFHandler
    {
        void Execute(WFEvent Event);
    }
}
