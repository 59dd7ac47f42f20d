using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel {
  #region Enumerations

  /// <summary>
  /// A1: Refers to the A1 reference style. Columns are labeled with letters, and rows are labeled with numbers.
  /// R1C1: Refers to the R1C1 reference style. Both columns and rows are labeled with numbers.
  /// </summary>
  [TypeLibType(4160)]

  [ComVisible(false)]

  public enum XlReferenceStyle {
    /// <summary>
    /// Values are passed to Excel as is, so they must match the type library.
    /// </summary>
    xlA1 = 1,
    xlR1C1 = -4150,
  }
  #endregion

  #region Class Interfaces

  /// <summary>
  /// Represents a chart embedded on a worksheet.
  /// </summary>
  [ComImport, Guid("000208CF-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
  public interface ChartObject {
    /// <summary>
    /// Returns the Chart object contained in the specified ChartObject object.
    /// </summary>
    [DispId(7)]
    Microsoft.Office.Interop.Excel.Chart Chart {

      // Dispatch id 7 is the key Excel uses for this property; renaming the member does not
      // matter, but the id does.
      [DispId(7)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }
  }

  /// <summary>
  /// A collection of all the ChartObject objects on a worksheet.
  /// </summary>
  [DefaultMember("_Default")]
  [Guid("000208D0-0000-0000-C000-000000000046"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
  public interface ChartObjects : System.Collections.IEnumerable {
    /// <summary>
    /// Adds a chart object to the collection of chart objects.
    /// </summary>
    /// <param name="Left">The distance, in points, from the left edge of column A to the left edge of the embedded chart.</param>
    /// <param name="Top">The distance, in points, from the top of row 1 to the top of the embedded chart.</param>
    /// <param name="Width">The width, in points, of the embedded chart.</param>
    /// <param name="Height">The height, in points, of the embedded chart.</param>
    /// <returns>Returns a ChartObject object that represents the new embedded chart.</returns>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(181)]
    [return: MarshalAs(UnmanagedType.Interface)]
    ChartObject Add([In] double Left, [In] double Top, [In] double Width, [In] double Height);

    /// <summary>
    /// Dispatch id 0 is the default member, used for indexing the collection by number or name.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    [DispId(0)]
    object _Default([MarshalAs(UnmanagedType.Struct), In] object Index);

  }

  /// <summary>
  /// Represents the title of a chart.
  /// </summary>
  [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("00020849-0000-0000-C000-000000000046")]
  public interface ChartTitle {
    /// <summary>
    /// Returns or sets the text displayed as the chart title.
    /// </summary>
    [DispId(139)]
    string Caption {

      // Getter and setter must share the same dispatch id to reach one property.
      [DispId(139)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;

      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(139)] set;
      }

  }

  /// <summary>
  /// Represents a cell or a range of cells.
  /// </summary>
  [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), Guid("00020846-0000-0000-C000-000000000046")]
  public interface Range : System.Collections.IEnumerable {
    /// <summary>
    /// Returns a Range object that represents a single cell or a range of cells.
    /// </summary>
    [IndexerName("_Default")]
    [DispId(0)]
    object this[[MarshalAs(UnmanagedType.Struct), In, Optional] object RowIndex, [MarshalAs(UnmanagedType.Struct), In, Optional] object ColumnIndex] {
      // Index arguments are passed as VARIANT, so numbers and A1-style strings are both allowed.
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0)]
      [return: MarshalAs(UnmanagedType.Struct)]
      get;
      [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      set;
    }


  }

  /// <summary>
  /// Represents a worksheet.
  /// </summary>
  [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("000208D8-0000-0000-C000-000000000046")]
  public interface _Worksheet {
    /// <summary>
    /// LCIDConversion(1) passes the locale id as the second argument, after Index.
    /// </summary>
    [DispId(1060), LCIDConversion(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    object ChartObjects([MarshalAs(UnmanagedType.Struct), In, Optional] object Index);
    /// <summary>
    /// Returns a Range object that represents a cell or a range of cells.
    /// </summary>
    [IndexerName("Range")]
    [DispId(197)]
    Range this[[MarshalAs(UnmanagedType.Struct), In] object Cell1, [MarshalAs(UnmanagedType.Struct), In, Optional] object Cell2] {
      // Cell2 is optional, so one argument selects a single address or a whole range text.
      [DispId(197)]
      [return: MarshalAs(UnmanagedType.Interface)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      get;
    }

    /// <summary>
    /// Returns a Range object that represents the cells on the worksheet.
    /// </summary>
    [DispId(238)]
    Range Cells {

      // Returns every cell of the sheet; index it by row and column to reach one cell.
      [DispId(238)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }

  }
  #endregion

}

namespace Microsoft.Office.Interop.Excel {
  #region Class Interfaces (application and chart)

  /// <summary>
  /// Represents the entire Microsoft Excel application.
  /// </summary>
  [ComImport, Guid("000208D5-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
  public interface Application {
    /// <summary>
    /// Returns or sets how Excel displays cell references and row and column headings (A1 or R1C1).
    /// </summary>
    XlReferenceStyle ReferenceStyle {

      // No dispatch id is given, so the name is resolved through IDispatch when it is called.
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      get;
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      set;
    }
  }

  /// <summary>
  /// Represents a chart in a workbook; ChartObject.Chart returns it.
  /// </summary>
  [ComImport, Guid("000208D6-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
  public interface Chart {
  }
  #endregion

}
