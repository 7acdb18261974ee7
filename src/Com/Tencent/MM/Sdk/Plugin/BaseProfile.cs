/*
 * Binds an abstract Java class for .NET: one static JniPeerMembers, built from the JNI class name
 * and this managed type, serves both the JniPeerMembers and ThresholdType overrides, and
 * subclasses supply the DB info behind Java's getDBInfo().
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Tencent.MM.Sdk.Plugin
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.tencent.mm.sdk.plugin']/class[@name='BaseProfile']"
	[global::Android.Runtime.Register ("com/tencent/mm/sdk/plugin/BaseProfile", DoNotGenerateAcw=true)]
	public abstract partial class BaseProfile : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new JniPeerMembers ("com/tencent/mm/sdk/plugin/BaseProfile", typeof (BaseProfile));
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object by its JNI handle; transfer says who owns that reference
		/// afterwards.
		/// </summary>
		protected BaseProfile (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tencent.mm.sdk.plugin']/class[@name='BaseProfile']/method[@name='getDBInfo' and count(parameter)=0]"
		protected abstract global::Com.Tencent.MM.Sdk.Storage.IAutoDBItem.MAutoDBInfo DBInfo {
			[Register ("getDBInfo", "()Lcom/tencent/mm/sdk/storage/IAutoDBItem$MAutoDBInfo;", "GetGetDBInfoHandler")] get;
		}
	}
}
