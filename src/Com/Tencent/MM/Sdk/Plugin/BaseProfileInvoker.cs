/*
 * Lets managed code hold a Java BaseProfile object whose concrete type has no managed binding, and
 * forwards reads of its database info to the Java object through JNI.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Tencent.MM.Sdk.Plugin
{
	[global::Android.Runtime.RegisterAttribute("com/tencent/mm/sdk/plugin/BaseProfile", DoNotGenerateAcw=true)]
	internal class BaseProfileInvoker : global::Com.Tencent.MM.Sdk.Plugin.BaseProfile {
		public BaseProfileInvoker(IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Built once and shared by every instance, so the lookups for the Java class and its
		/// methods are done once, not on each call.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/tencent/mm/sdk/plugin/BaseProfile", typeof (BaseProfileInvoker));
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tencent.mm.sdk.plugin']/class[@name='BaseProfile']/method[@name='getDBInfo' and count(parameter)=0]"
		protected unsafe override global::Com.Tencent.MM.Sdk.Storage.IAutoDBItem.MAutoDBInfo DBInfo
		{
			[global::Android.Runtime.Register ("getDBInfo", "()Lcom/tencent/mm/sdk/storage/IAutoDBItem$MAutoDBInfo;", "GetGetDBInfoHandler")]
			get {
				const string __id = "getDBInfo.()Lcom/tencent/mm/sdk/storage/IAutoDBItem$MAutoDBInfo;";
				try {
					// The method is invoked by this signature with no arguments and dispatched
					// virtually, so the Java subclass's own getDBInfo runs.
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					// TransferLocalRef hands the returned local reference to the managed wrapper,
					// which takes ownership and frees it.
					return global::Java.Lang.Object.GetObject<global::Com.Tencent.MM.Sdk.Storage.IAutoDBItem.MAutoDBInfo>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	}
}
