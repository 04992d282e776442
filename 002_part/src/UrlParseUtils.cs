/*
 * Turns the query part of a URL into a key-to-value dictionary, and returns an empty one when the
 * URL has no '?'.
 */
using System.Collections.Generic;

public static class UrlParseUtils {
    //把url参数转换为Dictionary
    public static Dictionary<string, string> GetUrlParams(string url) {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        string[] urlParts = url.Split('?');
        if (urlParts.Length > 1){
            // Only the text between the first '?' and any second '?' is read.
            string[] pairs = urlParts[1].Split('&');

            for (int i = 0; i < pairs.Length; i++){
                if(!string.IsNullOrEmpty(pairs[i])){
                    string[] keyAndValue = pairs[i].Split('=');
                    string key = keyAndValue[0];
                    string value = null;
                    if(keyAndValue.Length > 1){
                        // Text after a second '=' is dropped, so "a=b=c" maps "a" to "b".
                        value = keyAndValue[1];
                    }

                    // A repeated key keeps its last value, and a pair with no '=' maps to null.
                    parameters[key] = value;
                }
            }
        }

        return parameters;
    }
}
