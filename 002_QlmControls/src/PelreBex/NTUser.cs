/*
 * Wraps Windows logon and impersonation calls so code can run under another account's token and
 * can check whether the current account is an administrator. There are two independent paths.
 * Impersonate logs a user on, duplicates the token and wraps it in a WindowsImpersonationContext
 * that EndImpersonate undoes before closing both tokens. The other path is logon, then
 * beginImpersonation, then endImpersonation and logoff; it keeps one handle in hLogon and records
 * each call's Win32 result in errorCode. The two admin checks are static and share no state with
 * either path.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Principal;

namespace PelreBex
{

    public class NTUser
    {
      private const string LCT = "NTUser";
      /// <summary>
      /// Token from the most recent successful logon call; it stays open until the next logon or
      /// logoff closes it, and beginImpersonation needs it to be set.
      /// </summary>
      private IntPtr hLogon ;
      /// <summary>
      /// Zero after each successful logon, beginImpersonation or endImpersonation; otherwise it
      /// holds the Win32 error captured right after the failing call.
      /// </summary>
      private int errorCode = 0 ;

      public const int Interactive = 2;
      public const int Batch       = 4;
      public const int Network     = 3;
      public const int Service     = 5;

      /// <summary>
      /// Set only when Impersonate succeeds; EndImpersonate checks it for null to tell whether
      /// there is anything to undo.
      /// </summary>
      private WindowsImpersonationContext imp ;

      /// <summary>
      /// Despite the names, m_duplicateToken receives the token from LogonUser and m_existingToken
      /// receives the copy made by DuplicateToken.
      /// </summary>
      private IntPtr m_duplicateToken;
      private IntPtr m_existingToken;

    [DllImport("advapi32.dll", SetLastError=true)]
    public static extern int RevertToSelf();
    [DllImport("advapi32.dll", SetLastError=true)]
    public static extern int ImpersonateLoggedOnUser(IntPtr handle);

      [DllImport("secur32.dll", SetLastError=true)]
      public static extern unsafe int GetUserNameEx(int type, sbyte* user, int* size);

      [DllImport("advapi32.dll", SetLastError=true)]
      public static extern Boolean LogonUser(String lpszUsername, String lpszDomain,
                           String lpszPassword, int dwLogonType,
                           int dwLogonProvider, ref IntPtr phToken);

      [DllImport("kernel32.dll", CharSet=CharSet.Auto)]
      private unsafe static extern int FormatMessage(int dwFlags, ref IntPtr lpSource, 
                  int dwMessageId, int dwLanguageId, ref String lpBuffer, 
                  int nSize, IntPtr* Arguments); 

      [DllImport("kernel32.dll", CharSet=CharSet.Auto)]
      public extern static bool CloseHandle(IntPtr handle);

      [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
      public extern static bool DuplicateToken(IntPtr ExistingTokenHandle,
            int SECURITY_IMPERSONATION_LEVEL, ref IntPtr DuplicateTokenHandle);

      public NTUser() {}

      /// <summary>
      /// Asks the system message table for the text of a Win32 error code, with inserts ignored,
      /// and throws when FormatMessage returns 0 characters.
      /// </summary>
      public static unsafe string GetErrorMessage(int errorCode) 
      { 
        int FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x00000100; 
        int FORMAT_MESSAGE_IGNORE_INSERTS  = 0x00000200; 
        int FORMAT_MESSAGE_FROM_SYSTEM     = 0x00001000; 
        int messageSize = 255; 
                
        String lpMsgBuf = ""; 
        int dwFlags = FORMAT_MESSAGE_ALLOCATE_BUFFER | FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS; 
                
        IntPtr ptrlpSource = IntPtr.Zero; 
        IntPtr prtArguments = IntPtr.Zero; 
                
        int retVal = FormatMessage(dwFlags, ref ptrlpSource, errorCode, 0, ref lpMsgBuf, messageSize, &prtArguments); 
        if (0 == retVal) 
        { 
          throw new Exception("*** Failed to format message for error code : " + errorCode + "."); 
        } 
  
        return lpMsgBuf; 
      } 
             
      /// <summary>
      /// Returns true only after impersonation has actually begun, or when the caller already runs
      /// as FullUserName. Any exception is logged and turns into false.
      /// </summary>
      [PermissionSetAttribute(SecurityAction.Demand, Name="FullTrust")]
      public bool Impersonate(string FullUserName, String Password  )
      {
        const string METHOD_NAME = "Impersonate()";

      String       userName       = null ;
      String 	  domain         = null ;  
      String       currentUser    = null ;
              
        m_duplicateToken = new IntPtr(0);
      m_existingToken  = new IntPtr(0);
      bool ret = false ;

        try
        {
			m_duplicateToken = IntPtr.Zero;

            userName = FullUserName;
            char[] cc = FullUserName.ToCharArray();
            for (int i = 0; i < cc.Length; i++)
            {
                if (cc[i] == '\\')
                {
                    domain = FullUserName.Substring(0, (i + 1) - 1); // exclude '\'
                    userName = FullUserName.Substring((i + 1), (cc.Length - (i + 1)));
                }
            }

            m_existingToken = IntPtr.Zero;

            currentUser = WindowsIdentity.GetCurrent().Name;

            // This comparison ignores case and uses the full name as given. When it matches, the
            // method returns true without setting imp.
            if (string.Compare(currentUser, FullUserName, true) == 0)
            {
                QlmLogger.LogMessage("Impersonation - already current user, bypassing impersonation: " + currentUser, 5, METHOD_NAME);
                return true;
            }

            Console.WriteLine("Impersonation - user name = {0}, domain name = {1}", userName, domain);

            QlmLogger.LogMessage("Impersonation - current identity = " + WindowsIdentity.GetCurrent().Name, 10, METHOD_NAME);

            // An interactive logon is tried first, and a network logon only if that fails; both
            // use logon provider 0.
            bool success = NTUser.LogonUser(userName,
				domain,
				Password,
				Interactive, 0,
        ref m_duplicateToken);

            QlmLogger.LogMessage("Logon user result = " + success, 15, METHOD_NAME);
            QlmLogger.LogMessage("Impersonation - logon token = " + m_duplicateToken.ToString(), 20, METHOD_NAME);

            if (!success)
            {
                QlmLogger.LogMessage("Impersonation - Logon failed, trying LOGON32_LOGON_NETWORK", 25, METHOD_NAME);
                success = NTUser.LogonUser(userName,
                    domain,
                    Password,
                    Network, 0,
                    ref m_duplicateToken);
            }

            // The last Win32 error reflects the second LogonUser attempt. On success, the token is
            // duplicated with level 2, and the logon token is closed if duplication fails.
            if (!success)
            {
                int ret1 = Marshal.GetLastWin32Error();
                QlmLogger.LogError(string.Format("LogonUser Error {0} = {1}", ret1, NTUser.GetErrorMessage(ret1)), 30, METHOD_NAME);
            }
            else if (!DuplicateToken(m_duplicateToken, 2, ref m_existingToken))
            {
                CloseHandle(m_duplicateToken);
                QlmLogger.LogError("Token duplication failed", 35, METHOD_NAME);
            }
            else
            {
                // Both token handles stay open during impersonation; EndImpersonate closes them.
                WindowsIdentity wi = new WindowsIdentity(m_existingToken);
                imp = wi.Impersonate();
                ret = true;
                QlmLogger.LogMessage("Impersonation started, current identity = " + WindowsIdentity.GetCurrent().Name, 40, METHOD_NAME);
            }
        }
        catch (Exception ex)
      {
        QlmLogger.LogException(ex, 45, METHOD_NAME);
      }

    return ret;
      }

      /// <summary>
      /// Returns false when no impersonation context is held, for example after the
      /// already-current-user bypass. The current identity is logged whether or not anything was
      /// undone.
      /// </summary>
      [PermissionSetAttribute(SecurityAction.Demand, Name="FullTrust")]
      public bool EndImpersonate()
      {
        const string METHOD_NAME = "EndImpersonate()";
           
        bool ret = false ;
        try
        {
          if (imp != null)
          {
			  QlmLogger.LogMessage("Ending impersonation, current identity = " + WindowsIdentity.GetCurrent().Name, 50, METHOD_NAME);
			  // The context is undone before the tokens are closed, so the thread has reverted
			  // before the handles it was using go away.
			  imp.Undo(); 
			  if (m_duplicateToken != IntPtr.Zero) CloseHandle(m_duplicateToken);
			  if (m_existingToken != IntPtr.Zero) CloseHandle(m_existingToken);
			  imp=null;
			  ret = true ;
          }
        }
        catch (Exception ex)
        {
          QlmLogger.LogException(ex, 55, METHOD_NAME);
        }

        QlmLogger.LogMessage("End impersonation, current identity = " + WindowsIdentity.GetCurrent().Name, 60, METHOD_NAME);

        return ret ;
      }

      //---------- class methods

      public static bool IsCurrentUserAdmin()
      {
        const string METHOD_NAME = "IsCurrentUserAdmin";

		bool result = false;
		try
		{
			// This makes Thread.CurrentPrincipal a WindowsPrincipal for the whole app domain,
			// which the cast on the next line depends on.
			AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
			WindowsPrincipal wp = (WindowsPrincipal)System.Threading.Thread.CurrentPrincipal;
			result = wp.IsInRole(WindowsBuiltInRole.Administrator);
		}
		catch (Exception ex)
		{
			QlmLogger.LogException(ex, 65, METHOD_NAME);
		}
        return result;
      }

      public static bool IsCurrentUserAdministrator
      { 
          // Unlike IsCurrentUserAdmin, this getter reads the process identity directly and leaves
          // the app domain principal policy unchanged. An exception yields false.
          get
          {
              const string METHOD_NAME = "IsCurrentUserAdministrator::get";

              try
              {
                  WindowsIdentity wi = WindowsIdentity.GetCurrent();

                  try
                  {
                      return new System.Security.Principal.WindowsPrincipal(wi).IsInRole(WindowsBuiltInRole.Administrator);
                  }
                  finally
                  {
                      // The identity obtained here is disposed even when IsInRole throws.
                      if (wi != null) ((IDisposable)wi).Dispose();
                  }
              }
              catch (Exception ex)
              {
                  QlmLogger.LogException(ex, 70, METHOD_NAME);
              }
              return false;
          }
      }

      //---------- instance methods

      public bool logon(String dom, String nam, String pwd, int typ)
      {
        // Closing any earlier handle first means the object holds at most one logon token. The
        // handle is then zeroed so that a failed LogonUser leaves hLogon empty.
        if (hLogon != IntPtr.Zero) {CloseHandle(hLogon);}

        hLogon = IntPtr.Zero ;
        bool success = NTUser.LogonUser(nam, dom, pwd, typ, 0, ref hLogon);  
        if (success != true) 
        {
          // The error is read immediately, because the import sets SetLastError and a later call
          // could overwrite it.
          errorCode = Marshal.GetLastWin32Error();
        }
        else
        { 
          errorCode = 0 ;
        }

        return success ;
      }
      
      public bool logon()
      {
        // Uses empty domain, name and password with an interactive logon.
        return logon(string.Empty, string.Empty, string.Empty, Interactive);
      }

      public void logoff()
      {
        // Zeroing after the close lets logon and beginImpersonation see that no token is held.
        if (hLogon != IntPtr.Zero) {CloseHandle(hLogon);}

        hLogon = IntPtr.Zero;
      }

      public bool beginImpersonation() 
      {
        bool success ;
        // Without a prior successful logon, this fails with a fixed error code and makes no
        // Windows call.
        if (hLogon == IntPtr.Zero)
        {
          success = false;
          errorCode = 1245; 
        }
        else
        { 
          success = ImpersonateLoggedOnUser(hLogon) != 0 ;

          if (success) 
          {
            errorCode = 0 ;
          }
          else
          {
            errorCode = Marshal.GetLastWin32Error(); 
          }
        }

        return success ;
      }

      public bool endImpersonation()
      {
        // RevertToSelf is called whether or not beginImpersonation succeeded; a nonzero return
        // counts as success.
        bool success = RevertToSelf() != 0 ;

        if (success) 
        {
          errorCode = 0 ;
        }
        else
        { 
          errorCode = Marshal.GetLastWin32Error(); 
        }

        return success ;
      }


      /// <summary>
      /// Reports the outcome of the last logon, beginImpersonation or endImpersonation call;
      /// Impersonate and EndImpersonate do not update it.
      /// </summary>
      public int getErrorCode() {return errorCode; }
    }
}
