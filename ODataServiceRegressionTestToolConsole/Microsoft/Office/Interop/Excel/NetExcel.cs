/*
 * Declares a small slice of Excel's COM automation model as embedded interop interfaces. Range
 * reaches the cell's Interior, RowHeight, Worksheet, Hyperlinks and a value setter. Interior and
 * Hyperlinks each expose the one member callers need. Every member is dispatched by DispId through
 * IDispatch, so only the members listed here can be called from managed code.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel{
	[ComImport, Guid("00024430-0000-0000-C000-000000000046"), DefaultMember("_Default"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeIdentifier]
	public interface Hyperlinks
	{
		/// <summary>
		/// The caller passes the same range as Anchor and Type.Missing for the three optional
		/// arguments, so only the address is set.
		/// </summary>
		[return: MarshalAs(UnmanagedType.IDispatch)]
		[DispId(181), MethodImpl(MethodImplOptions.PreserveSig)]
		object Add([In, MarshalAs(UnmanagedType.IDispatch)] object Anchor, [In, MarshalAs(UnmanagedType.BStr)] string Address, [In, MarshalAs(UnmanagedType.Struct), Optional] object SubAddress, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ScreenTip, [In, Optional, MarshalAs(UnmanagedType.Struct)] object TextToDisplay);
	}

}

namespace Microsoft.Office.Interop.Excel{

	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("00020870-0000-0000-C000-000000000046"), TypeIdentifier]
	public interface Interior
	{
		/// <summary>
		/// Typed as object and marshalled as a VARIANT, so a plain int palette index such as 18 can
		/// be assigned.
		/// </summary>
		object ColorIndex
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			[DispId(97), MethodImpl(MethodImplOptions.PreserveSig)]
			get;
			[param: In, MarshalAs(UnmanagedType.Struct)]
			[DispId(97), MethodImpl(MethodImplOptions.PreserveSig)]
			set;
		}
	}

	[ComImport, Guid("00020846-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeIdentifier, DefaultMember("_Default")]
	public interface Range
	{
		Interior Interior
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(129), MethodImpl(MethodImplOptions.PreserveSig)]
			get;
		}

		/// <summary>
		/// Also a VARIANT, which lets an int height such as 15 be assigned directly.
		/// </summary>
		object RowHeight
		{
			[param: In, MarshalAs(UnmanagedType.Struct)]
			[DispId(272), MethodImpl(MethodImplOptions.PreserveSig)]
			set;
			[return: MarshalAs(UnmanagedType.Struct)]
			[DispId(272), MethodImpl(MethodImplOptions.PreserveSig)]
			get;
		}

		Worksheet Worksheet
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(348), MethodImpl(MethodImplOptions.PreserveSig)]
			get;
		}
		
		Hyperlinks Hyperlinks
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1393), MethodImpl(MethodImplOptions.PreserveSig)]
			get;
		}

		/// <summary>
		/// Value takes an argument, so its setter is declared as a method under the property's
		/// DispId, with the data-type selector first and the new value second.
		/// </summary>
		[DispId(6), MethodImpl(MethodImplOptions.PreserveSig)]
		void set_Value([In, Optional, MarshalAs(UnmanagedType.Struct)] object RangeValueDataType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object value);

	}
}
