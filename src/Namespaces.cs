// Namespaces that some files still name in a using although nothing in them is used (GAPS C.2).
namespace com.brataren.init {}
namespace com.brataren.singleton {}
namespace com.brataren.mga.common.log {}
namespace com.brataren.tinyPuppies.Scripts.Analytics.EventLogger {}
namespace Assets.Scripts.constants {}
namespace BrataRen.ZooRescue {}
namespace GameDataEditor {}
