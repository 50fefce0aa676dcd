using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace GalmeLix.BizPark.Basic
{
 /// <summary>
 ///操作cookie的类
 ///The values are encrypted and signed with the machine key and bound to the cookie's name; a
 ///cookie that is missing or fails the check reads as null.
 /// </summary>
 public class CookieManager
 {
  public static void AddCookie(string key, string value)
  {
   value = ConvertActor.ToHex ( MachineKey.Protect ( Encoding.UTF8.GetBytes ( value ) , "CookieManager" , key ) );
   HttpCookie ck = new HttpCookie ( key , value );
   ck.Expires = System.DateTime . Now . AddDays ( 1 );
   HttpContext.Current.Response.Cookies.Add ( ck );
  }

  public static string GetCookie(string key)
  {
   HttpCookie ck = HttpContext . Current . Request . Cookies [ key ];
   if ( ck == null )
    return null;
   try
   {
    return Encoding.UTF8.GetString ( MachineKey.Unprotect ( ConvertActor.FromHex ( ck.Value ) , "CookieManager" , key ) );
   }
   catch ( Exception )
   {
    // Not written by AddCookie under this name, or changed since: Mono's Unprotect throws other
    // exceptions than CryptographicException for such values.
    return null;
   }
  }

  public static string UserID
  {
   get
   {
    return GetCookie ( "WF_UserID");
   }
   set
   {
    AddCookie ( "WF_UserID" , value );
   }
  }

  public static string UserName
  {
   get
   {
    return GetCookie ( "WF_UserName" );
   }
   set
   {
    AddCookie ( "WF_UserName" , value );
   }
  }

  public static string LoginName
  {
   get
   {
    return GetCookie ( "WF_LoginName" );
   }
   set
   {
    AddCookie ( "WF_LoginName" , value );
   }
  }

  public static string Departmentid
  {
   get
   {
    return GetCookie ( "WF_Departmentid" );
   }
   set
   {
    AddCookie ( "WF_Departmentid" , value );
   }
  }

  public static string DepartmentName
  {
   get
   {
    return GetCookie ( "WF_DepartmentName" );
   }
   set
   {
    AddCookie ( "WF_DepartmentName" , value );
   }
  }
 }
}
