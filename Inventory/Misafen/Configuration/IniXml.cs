/*
 * Holds three serializable settings, two strings defaulting to empty and an integer defaulting to
 * zero, each behind a plain get/set property without validation.
 */
using System;

namespace Misafen.Configuration
{
    [Serializable]
    public class IniXml
    {
        private int _isCipherExsist=0;
        private string _operater = "";
        private string _cipherValue = "";

        public IniXml()
        {

        }
        public string Operater
            
        {
            get { return _operater; }
            set { _operater = value; }
        }

        /// <summary>
        /// Cipher reads and writes the integer field only; it is independent of CipherValue.
        /// </summary>
        public int Cipher
        {
            get { return _isCipherExsist; }
            set { _isCipherExsist = value; }
        }
        public string CipherValue
        {
            get { return _cipherValue; }
            set { _cipherValue = value; }
        }
    }
}
