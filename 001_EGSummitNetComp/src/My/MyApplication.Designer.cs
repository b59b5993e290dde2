#pragma warning disable 1591

namespace EGSummitNetComp.My {
    
    
    /// <summary>
    /// Provides application events for the My.Application namespace.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
    internal class MyApplication : global::Microsoft.VisualBasic.ApplicationServices.ApplicationBase {
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public MyApplication() {
        }
    }
}

#pragma warning restore 1591
