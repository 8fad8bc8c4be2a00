/*
 * Declares embedded COM interop types for Office's shared library: document property types, the
 * property and property-collection interfaces, and the ribbon callback interfaces. TypeIdentifier
 * marks each one as equivalent to the matching interop type.
 */
namespace Microsoft.Office.Core
{
	using System;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.CustomMarshalers;
	using System.Collections;

	[TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoDocProperties")]
	public enum MsoDocProperties
	{
		msoPropertyTypeNumber = 1,
		/// <summary>
		/// The values count up from 1: Boolean is 2, Date 3, String 4, and Float 5.
		/// </summary>
		msoPropertyTypeBoolean,
		msoPropertyTypeDate,
		msoPropertyTypeString,
		msoPropertyTypeFloat
	}

	[ComImport, Guid("2DF8D04E-5BFA-101B-BDE5-00AA0044DE52"), DefaultMember("Value"), TypeIdentifier]
	public interface DocumentProperty
	{
		[DispId(3)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall), LCIDConversion(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), LCIDConversion(0)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// DispId 0 makes Value the default member, matching DefaultMember("Value").
		/// </summary>
		[DispId(0)]
		object Value
		{
			// LCIDConversion(0) passes the caller's locale ID as the first unmanaged argument.
			[MethodImpl(MethodImplOptions.InternalCall), LCIDConversion(0)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), LCIDConversion(0)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		void Delete();
	}

	[ComImport, Guid("2DF8D04D-5BFA-101B-BDE5-00AA0044DE52"), TypeIdentifier, DefaultMember("Item")]
	public interface DocumentProperties : System.Collections.IEnumerable
	{
		/// <summary>
		/// The custom marshaler converts the COM IEnumVARIANT into an IEnumerator, so foreach works
		/// over the collection.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)] [return:
		 MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(EnumeratorToEnumVariantMarshaler))]
		new IEnumerator GetEnumerator();

		/// <summary>
		/// LCIDConversion(5) inserts the locale ID after the five declared parameters.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), LCIDConversion(5)]
		 [return: MarshalAs(UnmanagedType.Interface)]
		DocumentProperty Add([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] bool LinkToContent, [Optional, MarshalAs(UnmanagedType.Struct), In] object Type, [Optional, MarshalAs(UnmanagedType.Struct), In] object Value, [Optional, MarshalAs(UnmanagedType.Struct), In] object LinkSource);
	}

	[ComImport, TypeIdentifier, Guid("000C0395-0000-0000-C000-000000000046")]
	public interface IRibbonControl
	{
		[DispId(1)]
		string Id
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}

	[ComImport, TypeIdentifier, Guid("000C03A7-0000-0000-C000-000000000046")]
	public interface IRibbonUI
	{
		/// <summary>
		/// Makes Office query the ribbon callbacks again for every control.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		void Invalidate();
	}

	[ComImport, TypeIdentifier, Guid("000C0396-0000-0000-C000-000000000046")]
	public interface IRibbonExtensibility
	{
		/// <summary>
		/// Returns the ribbon XML string for the ribbon ID that Office passes in.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)]
		string GetCustomUI([In, MarshalAs(UnmanagedType.BStr)] string RibbonID);
	}
}
