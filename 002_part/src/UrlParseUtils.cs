using System.Collections.Generic;

public static class UrlParseUtils {
    //把url参数转换为Dictionary
    public static Dictionary<string, string> GetUrlParams(string url) {
        Dictionary<string, string> kv = new Dictionary<string, string>();
        // Only the text between the first and second '?' is read; a null url throws.
        string[] arrs = url.Split('?');
        if (arrs.Length > 1){
            string[] arrs1 = arrs[1].Split('&');

            for (int i = 0; i < arrs1.Length; i++){
                if(!string.IsNullOrEmpty(arrs1[i])){
                    // A value containing '=' is cut at that sign.
                    string[] arrs2 = arrs1[i].Split('=');
                    string key = arrs2[0];
                    string value = null;
                    if(arrs2.Length > 1){
                        value = arrs2[1];
                    }

                    // Indexer assignment lets a repeated key keep its last value; a bare key maps
                    // to null.
                    kv[key] = value;
                }
            }
        }

        return kv;
    }
}
