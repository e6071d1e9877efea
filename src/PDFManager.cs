/*
 * Opens one of two PDF files from a PDF folder under Application.dataPath with the system handler.
 */
using UnityEngine;

public class PDFManager : MonoBehaviour
{
    public enum PDFType
    {
        Dreiecke,
        LineareFunktionen
    }

    public static string PDFFolderPath()
    {
        return Application.dataPath + "/PDF";
    }

    /// <summary>
    /// Codes follow PDFType order: 0 opens the triangle file and 1 the linear-function file; other
    /// values open nothing.
    /// </summary>
    public void showPDF(int pdfTypeInt)
    {
        if (pdfTypeInt == (int)PDFType.Dreiecke)
            Application.OpenURL(PDFFolderPath() + "/DreieckPDF.pdf");

        if (pdfTypeInt == (int)PDFType.LineareFunktionen)
            Application.OpenURL(PDFFolderPath() + "/LineareFunktionen.pdf");
    }
}
