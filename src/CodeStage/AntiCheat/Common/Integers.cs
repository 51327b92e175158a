using System;
using System.Runtime.InteropServices;

namespace CodeStage.AntiCheat.Common
{
	/// <summary>
	/// Inner struct that represents 16 byte variable for internal ObscuredCheatingDetector usage only.
	/// </summary>
	[Serializable]
	[StructLayout( LayoutKind.Sequential )]
	public struct ACTkByte16
	{
		// ReSharper disable InconsistentNaming
		// ReSharper disable NotAccessedField.Global
		public byte b1;
		/// <summary>
		/// With sequential layout and only byte fields, there is no padding. b1 to b16 sit at
		/// offsets 0 to 15, 16 bytes in all. Reordering or retyping fields changes this layout.
		/// </summary>
		public byte b2;
		public byte b3;
		public byte b4;
		public byte b5;
		public byte b6;
		public byte b7;
		public byte b8;
		public byte b9;
		public byte b10;
		public byte b11;
		public byte b12;
		public byte b13;
		public byte b14;
		public byte b15;
		public byte b16;
		// ReSharper restore InconsistentNaming
		// ReSharper restore NotAccessedField.Global
	}

	/// <summary>
	/// Inner struct that represents 4 byte variable for internal ObscuredCheatingDetector usage only.
	/// </summary>
	[Serializable]
	[StructLayout( LayoutKind.Sequential )]
	public struct ACTkByte4
	{
		// ReSharper disable InconsistentNaming
		// ReSharper disable NotAccessedField.Global
		public byte b1;
		/// <summary>
		/// Four byte fields at offsets 0 to 3. The size stays 4 bytes only while every field
		/// remains a byte.
		/// </summary>
		public byte b2;
		public byte b3;
		public byte b4;
		// ReSharper restore InconsistentNaming
		// ReSharper restore NotAccessedField.Global
	}

	/// <summary>
	/// Inner struct that represents 8 byte variable for internal ObscuredCheatingDetector usage only.
	/// </summary>
	[Serializable]
	[StructLayout( LayoutKind.Sequential )]
	public struct ACTkByte8
	{
		// ReSharper disable InconsistentNaming
		// ReSharper disable NotAccessedField.Global
		public byte b1;
		/// <summary>
		/// b1 to b8 occupy offsets 0 to 7 with no padding, 8 bytes in all.
		/// </summary>
		public byte b2;
		public byte b3;
		public byte b4;
		public byte b5;
		public byte b6;
		public byte b7;
		public byte b8;
		// ReSharper restore InconsistentNaming
		// ReSharper restore NotAccessedField.Global
	}
}
