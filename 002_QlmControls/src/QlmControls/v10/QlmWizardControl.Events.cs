/*
 * Exposes the wizard's six notification events (try, computer-key help, EULA, cancel, activate,
 * deactivate) through explicit accessors that add or remove subscribers on one delegate field per
 * event. Every accessor is synchronized, so concurrent subscribe and unsubscribe calls take turns
 * on a lock held on the control instance.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Web;
using System.Windows.Forms;
using System.Xml.Serialization;
#pragma warning disable CS0169

namespace QlmControls.v10
{
    /// <summary>
    /// The QlmWizardControl is a full fledged activation/registration user interface. 
    /// </summary>
    public partial class QlmWizardControl : UserControl, ISupportInitialize
    {
		public event QlmTryHandler QlmTry
		{
			// On an instance accessor, Synchronized locks on this, so the read-modify-write of the
			// delegate field cannot interleave with another add or remove.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Combining appends: subscribing one handler twice makes it run twice, and a null
				// value leaves the field unchanged.
				tryHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				// Removal drops only the last matching occurrence; removing a handler never added
				// does nothing.
				tryHandler -= value;
			}
		}

		public event QlmHowToGetComputerKeyHandler QlmHowToGetComputerKey
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				howToGetComputerKeyHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				howToGetComputerKeyHandler -= value;
			}
		}
		public event QlmEULAHandler QlmEULAEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				eulaHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				eulaHandler -= value;
			}
		}
		public event QlmCancelHandler QlmCancel
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				cancelHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				cancelHandler -= value;
			}
		}
		public event QlmActivateHandler QlmActivate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				activateHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				activateHandler -= value;
			}
		}
		public event QlmDeactivateHandler QlmDeactivate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				deactivateHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				deactivateHandler -= value;
			}
		}
    }
}
