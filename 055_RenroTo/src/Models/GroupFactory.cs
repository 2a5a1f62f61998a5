using RenroTo.Utils;

namespace RenroTo.Models
{
    public class GroupFactory : BaseElementFactory
    {
        /// <summary>
        /// Each call returns a new group, so callers may change the template freely.
        /// </summary>
        public Group GetGroupTemplate()
        {
            var group = new Group();
            AddBaseElementLightTemplate(Group.GroupClassId, group);
            return group;
        }
    }
}
