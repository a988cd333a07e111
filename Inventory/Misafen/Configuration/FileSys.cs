/*
 * Holds integer field widths for input records (the IN_ names) and output records (the OUT_
 * names). Each width sits in a private field and is exposed through a read-write property that
 * stores and returns the value unchanged. Because the type is marked serializable, the private
 * fields, and with them every width, travel with a serialized copy. Nothing here checks a width or
 * compares the widths with one another.
 */
using System;

namespace Misafen.Configuration
{
	[Serializable]
    public class FileSys	
    {
        /// <summary>
        /// Default width 20. Each field keeps its initializer until its property setter overwrites
        /// it, and the setters accept any int, zero or negative included.
        /// </summary>
        private int iIN_BARCODE_LEN = 20;

        private int iIN_NAZIV_LEN = 30;

        /// <summary>
        /// This field has no initializer, so it starts at 0. The same holds for iOUT_CIPHER_LEN,
        /// iIN_ZALIHA_LEN and iIN_JM_LEN until a setter assigns them.
        /// </summary>
        private int iIN_CIJENA_LEN;

        private int iIN_INTSIF_LEN = 6;

        private int iOUT_BARCODE_LEN = 20;

        private int iOUT_QNTY_FULL_LEN = 10;

        /// <summary>
        /// The defaults here and on the next field give 7 + 3 = 10, which equals the
        /// iOUT_QNTY_FULL_LEN default, but no code keeps the three in step when one of them is set.
        /// </summary>
        private int iOUT_QNTY_INTEGER_LEN = 7;

        private int iOUT_QNTY_DECIMAL_LEN = 3;

        private int iOUT_INTSIF_LEN = 6;

        private int iOUT_CIPHER_LEN;

        private int iOUT_BATCH_LEN = 6;

        private int iIN_ZALIHA_LEN;

        private int iIN_JM_LEN;

        /// <summary>
        /// Adds nothing to the field initializers, so a new instance holds exactly the defaults
        /// declared above.
        /// </summary>
        public FileSys()
        {
        }

        public int IN_BARCODE_LEN
        {
            get
            {
                return iIN_BARCODE_LEN;
            }

            set
            {
                iIN_BARCODE_LEN = value;
            }
        }

        public int IN_NAZIV_LEN
        {
            get
            {
                return iIN_NAZIV_LEN;
            }

            set
            {
                iIN_NAZIV_LEN = value;
            }
        }

        public int IN_CIJENA_LEN
        {
            get
            {
                return iIN_CIJENA_LEN;
            }

            set
            {
                iIN_CIJENA_LEN = value;
            }
        }

        public int IN_INTSIF_LEN
        {
            get
            {
                return iIN_INTSIF_LEN;
            }

            set
            {
                iIN_INTSIF_LEN = value;
            }
        }

        public int OUT_BARCODE_LEN
        {
            get
            {
                return iOUT_BARCODE_LEN;
            }

            set
            {
                iOUT_BARCODE_LEN = value;
            }
        }

        public int OUT_QNTY_FULL_LEN
        {
            get
            {
                return iOUT_QNTY_FULL_LEN;
            }

            set
            {
                iOUT_QNTY_FULL_LEN = value;
            }
        }

        public int OUT_QNTY_INTEGER_LEN
        {
            get
            {
                return iOUT_QNTY_INTEGER_LEN;
            }

            set
            {
                iOUT_QNTY_INTEGER_LEN = value;
            }
        }

        public int OUT_QNTY_DECIMAL_LEN
        {
            get
            {
                return iOUT_QNTY_DECIMAL_LEN;
            }

            set
            {
                iOUT_QNTY_DECIMAL_LEN = value;
            }
        }

        public int OUT_INTSIF_LEN
        {
            get
            {
                return iOUT_INTSIF_LEN;
            }

            set
            {
                iOUT_INTSIF_LEN = value;
            }
        }

        public int OUT_CIPHER_LEN
        {
            get
            {
                return iOUT_CIPHER_LEN;
            }

            set
            {
                iOUT_CIPHER_LEN = value;
            }
        }

        public int OUT_BATCH_LEN
        {
            get
            {
                return iOUT_BATCH_LEN;
            }

            set
            {
                iOUT_BATCH_LEN = value;
            }
        }

        public int IN_ZALIHA_LEN
        {
            get
            {
                return iIN_ZALIHA_LEN;
            }

            set
            {
                iIN_ZALIHA_LEN = value;
            }
        }

        public int IN_JM_LEN
        {
            get
            {
                return iIN_JM_LEN;
            }

            set
            {
                iIN_JM_LEN = value;
            }
        }
    }
}
