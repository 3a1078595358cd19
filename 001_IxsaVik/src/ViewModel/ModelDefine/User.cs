/*
 * Holds one user's account, contact, location and machine details, with a list of addresses and a
 * separate default address.
 */
using System.Collections.Generic;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class User : AutoCMDBEditor
    {
        public User()
        {
            // The list starts empty, and xDefaultAddress starts as a blank AddressOfUser rather
            // than null. That default object is not in xAddressList, and nothing here keeps it in
            // step with whichever list entry has xIsDefault set.
            xAddressList = new List<AddressOfUser>();
            xDefaultAddress = new AddressOfUser();
        }
        /// <summary>
        /// xRoleIds and xRoleId are separate strings; neither is derived from the other here.
        /// </summary>
        public string xRoleIds { get; set; }
        public string xDepartmentId { get; set; }
        public string xJobNum { get; set; }
        public string xOrganText { get; set; }
        public string xUserName { get; set; }
        public string xUserType { get; set; }
        public string xUserKind { get; set; }
        public string xFullName { get; set; }
        public string xPassword { get; set; }
        public string xDuty { get; set; }
        public string xMail { get; set; }
        public string xMobil { get; set; }
        public string xPhoneInLine { get; set; }
        public string xRoomLayer { get; set; }
        public string xRoomNumber { get; set; }
        public string xDoorNumber { get; set; }
        public string xAddress { get; set; }
        public string xPostCode { get; set; }
        public string xKmsOrder { get; set; }
        public string xRoleId { get; set; }
        public string xMachineType { get; set; }
        public string xOSType { get; set; }
        public string xIPAddress { get; set; }
        public string xMac { get; set; }
        public string xLinkDevice { get; set; }
        public string xLinkInterface { get; set; }
        public string xIfBandwidth { get; set; }
        public string xDepartmentText { get; set; }
        public List<AddressOfUser> xAddressList { get; set; }
        public AddressOfUser xDefaultAddress { get; set; }

        public string xDepartmentPhoneInLine { get; set; }
    }

    /// <summary>
    /// One address row. xPid and xIsDefault are plain values with no link back to a User object.
    /// </summary>
    public class AddressOfUser
    {
        public string xGuid { get; set; }

        public string xPid { get; set; }

        public string xAddress { get; set; }

        public string xTel { get; set; }

        public bool xIsDefault { get; set; }
    }
}
