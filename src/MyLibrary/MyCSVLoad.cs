/*
 * Turns a CSV TextAsset into a rectangular string[row, column] table by splitting plainly on
 * newlines and commas, and turns a chosen marker character into line breaks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MyLibrary_CSVLoad
{
	// CSV を string[行, 列] にする。セルはカンマ区切り、引用符なし。改行はセルの中で '@' などの文字で書く
	public static class MyCSVLoad
	{
		// 1行目は見出しとして読み飛ばす
		public static string[,] CSVLoad( TextAsset taCSV )
		{
			return CSVLoad( taCSV, true );
		}

		// bHeader	true: 1行目は見出し (読み飛ばす)	false: 1行目からデータ
		// 空行は数えない。足りないセルは ""
		public static string[,] CSVLoad( TextAsset taCSV, bool bHeader )
		{
			List<string[]> listRow = new List<string[]>();
			int iColumn = 0;
			bool bFirst = true;

			foreach( string strLine in taCSV.text.Split( '\n' ) )
			{
				// TrimEnd('\r') handles CRLF files. Empty lines are skipped before the header
				// test, so the header is the first non-empty line.
				string strRow = strLine.TrimEnd( '\r' );
				if( strRow.Length == 0 ) continue;
				if( bFirst && bHeader ) { bFirst = false; continue; }
				bFirst = false;

				string[] strArrCell = strRow.Split( ',' );
				if( iColumn < strArrCell.Length ) iColumn = strArrCell.Length;
				listRow.Add( strArrCell );
			}

			// The width is the longest row: rows a,b and c give a 2×2 table with [1,1] = "", and
			// an empty text gives a 0×0 table.
			string[,] strArrText = new string[ listRow.Count, iColumn ];
			for( int iI = 0; iI < listRow.Count; iI++ )
			{
				for( int iJ = 0; iJ < iColumn; iJ++ )
				{
					strArrText[ iI, iJ ] = ( iJ < listRow[ iI ].Length ) ? listRow[ iI ][ iJ ] : string.Empty;
				}
			}
			return strArrText;
		}

		// 指定の文字を改行にする
		public static string _TextReplacement( string strText, char cTarget )
		{
			return strText.Replace( cTarget, '\n' );
		}
	}
}
