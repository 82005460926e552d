/*
 * Validates a real-name sign-in form made of a name, a mobile number and an 18-character ID
 * number. sureClick runs all three static checks. If every check passes, it records IsSignIn = 1
 * in PlayerPrefs and hides the panel. Otherwise it shows the error text of each failing field and
 * hides the others.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;

public class RealNameController : MonoBehaviour
{
    public bool m_pass;
    
    public Text m_name;
    public Text m_phoneNumber;
    public Text m_identificationCard;

    public Text m_ErrorName;
    public Text m_ErrorPhoneNumber;
    public Text m_ErrorIdentificationCard;

    // Use this for initialization
    void Start()
    {
        ErrorText(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ErrorText(bool isActive)
    {
        m_ErrorName.gameObject.SetActive(false);
        m_ErrorIdentificationCard.gameObject.SetActive(false);
        m_ErrorPhoneNumber.gameObject.SetActive(false);
    }

    public void sureClick()
    {

        // The && chain stops at the first failing check, so the else branch runs every check again
        // to set each error label on its own.
        if (IsMobilePhone(m_phoneNumber.text) && CheckIDCard18(m_identificationCard.text) && CheckName(m_name.text) )
        {
            ErrorText(false);
            PlayerPrefs.SetInt("IsSignIn", 1);
            gameObject.SetActive(false);
        }
        else
        {
            m_pass = false;

            if (!CheckName(m_name.text))
            {
                m_ErrorName.gameObject.SetActive(true);
            }
            else
            {
                m_ErrorName.gameObject.SetActive(false);
            }

            if (!CheckIDCard18(m_identificationCard.text))
            {
                m_ErrorIdentificationCard.gameObject.SetActive(true);
            }
            else
            {
                m_ErrorIdentificationCard.gameObject.SetActive(false);
            }

            if (!IsMobilePhone(m_phoneNumber.text))
            {
                m_ErrorPhoneNumber.gameObject.SetActive(true);
            }
            else
            {
                m_ErrorPhoneNumber.gameObject.SetActive(false);
            }
        }

    }

    //判断文本中是否全部为汉字，且长度为2-6
    public static bool CheckName(string text)
    {
        bool isOk = false;
        // Empty or over-long input returns false; within range, any character outside the regex's
        // CJK range returns false at once.
        if (text.Length>1 && text.Length<7)
        {
            for (int i = 0; i < text.Length; ++i)
            {
                //判断是否为汉字
                if (Regex.IsMatch(text[i].ToString(), @"[\u4e00-\u9fbb]"))
                {
                    isOk = true;
                }
                else
                {
                    isOk = false;
                    return isOk;
                }
            }
        }
       
        return isOk;
    }

    //判断输入内容是否为电话
    public static bool IsMobilePhone(string input)
    {
        // Needs exactly 11 digits: first 1, second one of 3, 4, 5, 7 or 8; 13812345678 matches,
        // 12812345678 does not.
        Regex regex = new Regex(@"^1[34578]\d{9}$");
        return regex.IsMatch(input);
    }

    /// <summary>
    /// Checks format, area prefix, birth date and check digit in that order and returns false at
    /// the first failure; any length other than 18 is rejected.
    /// </summary>
    private static bool CheckIDCard18(string Id)
    {
        if (Id.Length == 18)
        {
            long n = 0;
            // The first 17 characters must parse as a number of at least 10^16, so the first digit
            // is nonzero; the whole id must also parse once x or X is read as 0, so x can only be
            // last.
            if (long.TryParse(Id.Remove(17), out n) == false || n < Math.Pow(10, 16) || long.TryParse(Id.Replace('x', '0').Replace('X', '0'), out n) == false)
            {
                return false;
            }
            string address = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
            // The first two digits must appear as one of the pairs in the address list; the x
            // separators keep a match from spanning two pairs.
            if (address.IndexOf(Id.Remove(2)) == -1)
            {
                return false;
            }
            // Characters 6 to 13 are read as yyyyMMdd and become yyyy-MM-dd; the later dash is
            // inserted first so the earlier index stays valid.
            string birth = Id.Substring(6, 8).Insert(6, "-").Insert(4, "-");
            DateTime time = new DateTime();
            if (DateTime.TryParse(birth, out time) == false)
            {
                return false;
            }
            if (CalculateAge(birth) < 1 || CalculateAge(birth) > 120)
            {
                return false;
            }
            string[] arrVarifyCode = ("1,0,x,9,8,7,6,5,4,3,2").Split(',');
            string[] Wi = ("7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2").Split(',');
            char[] Ai = Id.Remove(17).ToCharArray();
            int sum = 0;
            for (int i = 0; i < 17; i++)
            {
                sum += int.Parse(Wi[i]) * int.Parse(Ai[i].ToString());
            }
            int y = -1;
            // The weighted sum of the first 17 digits modulo 11 indexes the check-code list:
            // remainder 0 expects 1, 1 expects 0, 2 expects x. The last character is lowercased,
            // so X also matches.
            Math.DivRem(sum, 11, out y);
            if (arrVarifyCode[y] != Id.Substring(17, 1).ToLower())
            {
                return false;
            }
            return true;//符合GB11643-1999标准
        }
        return false;
    }

    //计算年龄
    public static int CalculateAge(string birthDay)
    {
        // Subtracts the years, then one more if this year's birthday is still ahead; with birth
        // month 6 and current month 3, the plain year difference drops by one.
        DateTime dtBir = DateTime.Parse(birthDay);
        DateTime dtNow = DateTime.Now;
        int age = dtNow.Year - dtBir.Year;
        if (dtNow.Month < dtBir.Month || (dtNow.Month == dtBir.Month && dtNow.Day < dtBir.Day))
            age--;
        return age;
    }
}
