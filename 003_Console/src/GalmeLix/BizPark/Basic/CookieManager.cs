using System;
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
 /// </summary>
 public class CookieManager
 {
  public static void AddCookie(string key, string value)
  {
   value = CryptActor.DESEncrypt(value, "" , "" );
   HttpCookie ck = new HttpCookie ( key , value );
   ck.Expires = System.DateTime . Now . AddDays ( 1 );
   HttpContext.Current.Response.Cookies.Add ( ck );
  }

  public static string GetCookie(string key)
  {
   return CryptActor.DESDecrypt ( HttpContext . Current . Request . Cookies [ key ].Value, "", "" );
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
