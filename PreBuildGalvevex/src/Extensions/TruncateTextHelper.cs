/*
 * Adds a view helper that shortens text at a word boundary and appends " (...)".
 */
using System.Web.Mvc;


namespace PreBuildGalvevex.Extensions
{
    public static class TruncateTextHelper
    {
        public static string TruncateText(this HtmlHelper helper, string texto, int count)
        {
            if (texto.Length > count)
            {
                texto = texto.Substring(0, count);
                int lastSpace = texto.LastIndexOf(' ');
                // Cuts back to the last space so no word is split: "hello world" with count 8
                // gives "hello wo", then "hello (...)". Text with no space is cut mid-word.
                texto = (lastSpace >= 0 ? texto.Substring(0, lastSpace) : texto) + " (...)";
                return texto;
            }
            
                return texto;
            
            
        }
    }
}
