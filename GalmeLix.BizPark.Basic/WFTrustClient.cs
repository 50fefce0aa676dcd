/*
 * Plain holder for an ip string and a note, with no parsing or checks; the empty constructor
 * leaves both null.
 */
namespace GalmeLix.BizPark.Basic
{
    public class WFTrustClient
    {
        private string _ip;
        private string _note;

        public WFTrustClient()
        {
          
        }

        public string ip
        {
            set { _ip = value; }
            get { return _ip; }
        }

        public string Note
        {
            set { _note = value; }
            get { return _note; }
        }
    }
}
