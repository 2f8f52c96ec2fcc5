/*
 * Holds one record of table PNTPCDM: AttributeMapping ties three string properties to its
 * PN_TP_CODE, PN_TP_NAME01 and PN_TP_RMKS columns. The other members hold unmapped state: a data
 * status, activity codes, a Wxf, six security codes with a numeric right, and add/change audit
 * strings. The action class sets PN_TP_CODE as the key and passes the entity to its model. It then
 * reads DATA_STATUS_CODE and Exceptions to decide whether the returned entity replaces the one on
 * screen.
 */
using System.Collections.Generic;

using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
    public class UID02213AE : EntityObject
    {
        /// <summary>
        /// String fields start as empty strings rather than null, so every getter returns "" until
        /// a value is assigned.
        /// </summary>
        private string _PN_TP_CODE = "";
        private string _PN_TP_NAME01 = "";
        private string _PN_TP_RMKS = "";

        /// <summary>
        /// Public field created non-null. The action class reads Count and iterates it after every
        /// model call, and treats zero entries as success, so it must stay a list.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();

        private string _DATA_ATVT_CODE = "";
        /// <summary>
        /// Starts as "Unproven". OnRetrieve moves a returned entity into the view only when this
        /// reads exactly "Verified", so a result left at this default is not shown.
        /// </summary>
        private string _DATA_STATUS_CODE = "Unproven";
        private string _ATVT_CODE = "";
        private string _P_DATA = "";
        private Wxf _Wxf = new Wxf();

        private string _USECURITY_CODE1 = "";
        private string _USECURITY_CODE2 = "";
        private string _USECURITY_CODE3 = "";

        private string _USECURITY_CODE4 = "";
        private string _USECURITY_CODE5 = "";
        private string _USECURITY_CODE6 = "";
        private int _USECURITY_RIGHT = 50;

        private string _UZADD_DATE = "";
        private string _UZADD_USER = "";
        private string _UZCHG_DATE = "";
        private string _UZCHG_USER = "";

        public UID02213AE()
            : base()
        {
        }

        [AttributeMapping(TableName = "PNTPCDM", ColumnName = "PN_TP_CODE")]
        public string PN_TP_CODE
        {
            get { return _PN_TP_CODE; }
            set { _PN_TP_CODE = value; }
        }

        [AttributeMapping( TableName="PNTPCDM", ColumnName="PN_TP_NAME01" )]
          public string PN_TP_NAME01
          {
             get { return _PN_TP_NAME01 ; }
             set { _PN_TP_NAME01 = value; }
          }

        [AttributeMapping( TableName="PNTPCDM", ColumnName="PN_TP_RMKS" )]
          public string PN_TP_RMKS
          {
             get { return _PN_TP_RMKS ; }
             set { _PN_TP_RMKS = value; }
          }

        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }

        public string DATA_ATVT_CODE
        {
            get { return _DATA_ATVT_CODE; }
            set { _DATA_ATVT_CODE = value; }
        }

        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }
          
        public string P_DATA
        {
            get { return _P_DATA; }
            set { _P_DATA = value; }
        }

        public Wxf Wxf
        {
            get { return _Wxf; }
            set { _Wxf = value; }
        }

        /// <summary>
        /// Read-only and rebuilt on each read: prefixes the current code with "PN_TP_CODE=" and
        /// passes it to ZZGeneral.Base64Encoder. Code "A1" gives the text "PN_TP_CODE=A1", and an
        /// empty code gives "PN_TP_CODE=". This key=value shape matches what the PICKUP branch of
        /// OnRetrieve splits on '=' with DecodeBase64 set.
        /// </summary>
        public string PK_DATA
        {
            get { return ZZGeneral.Base64Encoder("PN_TP_CODE=" + this.PN_TP_CODE ); }
        }

        public string USECURITY_CODE1
        {
            get { return this._USECURITY_CODE1; }
            set { this._USECURITY_CODE1 = value; }
        }

        public string USECURITY_CODE2
        {
            get { return this._USECURITY_CODE2; }
            set { this._USECURITY_CODE2 = value; }
        }

        public string USECURITY_CODE3
        {
            get { return this._USECURITY_CODE3; }
            set { this._USECURITY_CODE3 = value; }
        }

        public string USECURITY_CODE4
        {
            get { return this._USECURITY_CODE4; }
            set { this._USECURITY_CODE4 = value; }
        }

        public string USECURITY_CODE5
        {
            get { return this._USECURITY_CODE5; }
            set { this._USECURITY_CODE5 = value; }
        }

        public string USECURITY_CODE6
        {
            get { return this._USECURITY_CODE6; }
            set { this._USECURITY_CODE6 = value; }
        }
        public int USECURITY_RIGHT
        {
            get { return this._USECURITY_RIGHT; }
            set { this._USECURITY_RIGHT = value;  }
        }

        public string UZADD_DATE
        {
            get { return this._UZADD_DATE; }
            set { this._UZADD_DATE = value;  }
        }

        public string UZADD_USER
        {
            get { return this._UZADD_USER; }
            set { this._UZADD_USER = value;  }
        }

        public string UZCHG_DATE
        {
            get { return this._UZCHG_DATE; }
            set { this._UZCHG_DATE = value;  }
        }

        public string UZCHG_USER
        {
            get { return this._UZCHG_USER; }
            set { this._UZCHG_USER = value;  }
        }

    }

}
