// Stand-in for MagicAjax (MagicAjax.NET): AjaxPanel, here a plain panel whose content posts back as a whole page.
using System.Web.UI.WebControls;

namespace MagicAjax.UI.Controls
{
    public class AjaxPanel : Panel
    {
    }
}
