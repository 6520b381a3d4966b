/*
 * Scrambles strings reversibly. Encode appends a fixed 16-character suffix, Base64-encodes the
 * result and rearranges it around a random cut point, which it records as the first character, and
 * mixes 20 random filler characters into a 40-character window. Decode reads the cut back, drops
 * the fillers and strips the suffix.
 */
using UnityEngine;
using System;

public class DraroZa : MonoBehaviour {

    static string alpha = "deklPQRmpXYZ12qrstVW345uvwU678xyzABCDabcEFhijGKHIJfgLMNOnoST90";

    public static string Encode(string text)
    {
        text += "lililikokojamboo";

        Byte[] encBytes = System.Text.Encoding.UTF8.GetBytes(text);
        string firstEnc = System.Convert.ToBase64String(encBytes);

        // The cut index ends up in 0..60, so it can be written as a single alpha character.
        int prefixNum = Mathf.Max(1, rand(1, firstEnc.Length - 20)) % 61;

        string noise = string.Empty;
        for (int i = 0; i < 20; i++)
        {
            noise += alpha[rand(0, 61)].ToString()+firstEnc[prefixNum + i];
        }

        return alpha[prefixNum] + firstEnc.Substring(prefixNum + 20) + noise + firstEnc.Substring(0, prefixNum);
    }

    public static string Decode(string encode)
    {
        int prefix = alpha.IndexOf(encode[0]);
        string comingEncode = encode.Substring(1);

        // Counting starts after the first character. For example, 120 remaining characters with
        // cut 10 put the 40-character window at 70, the head in the last 10 and the tail in the
        // first 70.
        int noise = comingEncode.Length - 40 - prefix;
        string noiseR = string.Empty;

        if (comingEncode.Length < noise + 40) return string.Empty;

        for (int i = 0; i < 40; i++)
        {
            if(i%2!=0)noiseR += comingEncode[noise + i];
        }

        comingEncode = comingEncode.Substring(comingEncode.Length - prefix)+noiseR+comingEncode.Substring(0, noise);

        Byte[] encBytes = System.Convert.FromBase64String(comingEncode);

        string endD = System.Text.Encoding.UTF8.GetString(encBytes, 0, encBytes.Length);
        return endD.Substring(0, endD.Length - 16);
    }

    private static int rand(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

}
