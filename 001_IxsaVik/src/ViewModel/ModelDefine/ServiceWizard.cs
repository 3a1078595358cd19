/*
 * ServiceWizard is a flat record for one service entry. ServiceWizardObject bundles catalog groups
 * and service items together with a card-mode flag.
 */
using System.Collections.Generic;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class ServiceWizard
    {
        /// <summary>
        /// 0=Request 1=Favorite
        /// </summary>
        public int xWType { get;set; }

        public string xServiceId { get; set; }

        public string xImgUrl { get; set; }

        public string xBigGroupKey { get; set; }

        public string xGroupKey { get; set; }

        public string xDesc { get; set; }

        public string xWorkflow { get; set; }

        public string xWorkflowText { get; set; }

        public string xGuid { get; set; }

        public string xTitle { get; set; }

        public string xGroup { get; set; }

        public string xBigGroup { get; set; }

        public string xIconUrl { get; set; }

        public string xGroupIconUrl { get; set; }

        public string xGroupImgUrl { get; set; }
    }

    public class ServiceWizardObject
    {
        /// <summary>
        /// Both lists start empty, so callers can add to them at once. Groups and Items are
        /// independent, and nothing here places an item into a group's WizardItems.
        /// </summary>
        public ServiceWizardObject()
        {
            this.Groups = new List<ServiceCatalogGroup>();
            this.Items = new List<ServiceWizard>();
        }

        public List<ServiceCatalogGroup> Groups { get; set; }

        public bool IsCardModel { get; set; }

        public List<ServiceWizard> Items { get; set; }
    }
}
