/*
 * Binds a Java interface and its nested MAutoDBInfo class, the type BaseProfile's DBInfo returns;
 * MAutoDBInfo can only be made by wrapping an existing Java object through its protected handle
 * constructor.
 */
using System;
using Android.Runtime;

namespace Com.Tencent.MM.Sdk.Storage
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tencent.mm.sdk.storage']/interface[@name='IAutoDBItem']"
	[Register ("com/tencent/mm/sdk/storage/IAutoDBItem", DoNotGenerateAcw=true)]
	public partial interface IAutoDBItem : IJavaObject {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.tencent.mm.sdk.storage']/class[@name='IAutoDBItem.MAutoDBInfo']"
		[Register ("com/tencent/mm/sdk/storage/IAutoDBItem$MAutoDBInfo", DoNotGenerateAcw=true)]
		public partial class MAutoDBInfo : global::Java.Lang.Object {
			protected MAutoDBInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}
	}
}
