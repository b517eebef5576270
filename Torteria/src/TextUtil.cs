/*
 * Parses tab-separated text into a string grid. Empty lines and lines starting with '#' are
 * skipped and the first line fixes the column count. Each cell has spaces and double quotes
 * stripped, and any backslash-n pair becomes a newline.
 */
using System;
using UnityEngine;


/**
 *
 *テキストアセット読み込み
 *CSV解析
 */

public class TextUtil {

    #region テキストアセット処理
    /// <summary>
    /// ExcelToCsvでエクスポートしたファイルを解析する
    /// 先頭に[#]行はコメントとしてスルー
    /// 解析にはTabDataSplitを使用推奨
    /// カンマ区切りだと、セル内にカンマが含まれているとサポートされない
    /// </summary>
    /// <returns>The excel.</returns>
    //      1行目ラベル
    //      2行目データ
    //      3行目データ
    // A    1   200 1
    // B    10  20  110
    //　C  
    //　D    0
    public static string[,] ParseExcelText(string fullText)
    {
        string[,] data = null;

        string[] lines = fullText.Trim().Replace("\r\n", "\n").Split('\n');
        if (lines == null || lines.Length < 1)
            return null;

        string[] col = lines[0].Split('\t');
        if (col == null || col.Length < 1)
            return null;

        int rowIdx = 0;
        for (int i = 0; i < lines.Length; i++)
        {
			if (lines [i].Length == 0 || lines [i] [0] == '#') {
				continue;
			}

			rowIdx++;
        }

        // The row count is the number of non-empty, non-comment lines found in the first pass. The
        // column count comes from the first line, even when that line is a comment. Cells missing
        // from shorter rows stay null, and cells past it in longer rows are dropped.
        data = new string[rowIdx, col.Length];

        rowIdx = 0;
        for (int i = 0; i < lines.Length; i++)
        {
			if (lines [i].Length == 0 || lines [i] [0] == '#') {
				continue;
			}

			col = lines[i].Split('\t');

            if (col == null || col.Length < 1)
                return null;

            for (int j = 0; j < col.Length && j < data.GetLength(1); j++)
            {
                //" を削除。　\n を改行コードに変換
                data[rowIdx, j] = col[j].Trim(new Char[]{' ', '"'}).Replace("\\n", "\n");
            }
            rowIdx++;
        }

        return data;
    }

    #endregion テキストアセット処理

}
