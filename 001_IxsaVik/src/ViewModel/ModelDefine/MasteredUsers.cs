/*
 * One user entry with contact details and an integer mastered level, as held in
 * KMSDoc.xMasteredUsers lists.
 */
namespace IxsaVik.ViewModel.ModelDefine
{
    public class MasteredUsers
    {
        public string xFullName { get; set; }
        public int xMasteredLevel { get; set; }
        public string xUserId { get; set; }
        public string xUserMail { get; set; }
        public string xUserMobil { get; set; }
    }
}
