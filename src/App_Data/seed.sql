-- Rows the screens need before any input, loaded by the core's schema step
-- (Welririx.Core.Data.Mapping.DatabaseSchema) into a database that has no user yet.
-- Each component's code tables (statuses, priorities, ...) are below its own heading.

-- Core: the start user (web.config appSettings SignedInUser) and the access tree with his rights.
INSERT INTO core_accesscontrol.accessuser (userkey, username, employeeid, fullname) VALUES (1, 'wmadmin', 'WMADMIN', 'Work Management Administrator');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (1, 'Work Management', NULL, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (2, 'Rights', 1, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (3, 'Setup', 1, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (4, 'Work Order Approval Types', 3, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (12946, 'Approval Types', 4, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (13219, 'Approval Type Template', 4, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (13220, 'Approval Levels', 13219, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (5816, 'Activity Detail Types', 3, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (10, 'Work Order', 1, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (11, 'Resource Usage', 10, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (20, 'Group Project', 1, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (21, 'Resource Usage', 20, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (101, 'Contractor', 11, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (102, 'Service Contract', 11, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (103, 'Extra Item', 11, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (104, 'Fleet Equipment', 11, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (105, 'Fleet Equipment Type', 11, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (106, 'Job Class', 11, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (107, 'Labor', 11, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (108, 'Materials', 11, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (109, 'Plant Equipment', 11, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (110, 'Plant Equipment Type', 11, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (111, 'Tool', 11, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (112, 'Vehicle', 11, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (113, 'Vehicle Type', 11, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (114, 'Contractor', 21, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (115, 'Service Contract', 21, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (116, 'Extra Item', 21, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (117, 'Fleet Equipment', 21, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (118, 'Fleet Equipment Type', 21, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (119, 'Job Class', 21, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (120, 'Labor', 21, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (121, 'Materials', 21, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (122, 'Plant Equipment', 21, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (123, 'Plant Equipment Type', 21, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (124, 'Tool', 21, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (125, 'Vehicle', 21, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (126, 'Vehicle Type', 21, 0, 'Y');
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60101, 'Delete', 101);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60102, 'Delete', 102);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60103, 'Delete', 103);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60104, 'Delete', 104);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60105, 'Delete', 105);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60106, 'Delete', 106);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60107, 'Delete', 107);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60108, 'Delete', 108);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60109, 'Delete', 109);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60110, 'Delete', 110);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60111, 'Delete', 111);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60112, 'Delete', 112);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60113, 'Delete', 113);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60114, 'Delete', 114);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60115, 'Delete', 115);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60116, 'Delete', 116);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60117, 'Delete', 117);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60118, 'Delete', 118);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60119, 'Delete', 119);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60120, 'Delete', 120);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60121, 'Delete', 121);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60122, 'Delete', 122);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60123, 'Delete', 123);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60124, 'Delete', 124);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60125, 'Delete', 125);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (60126, 'Delete', 126);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (1785, 'Access 1785', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (1787, 'Access 1787', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (1788, 'Access 1788', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (6971, 'Create Issue Transaction', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (6978, 'Return From Issue Transaction', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (8433, 'Access 8433', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (9794, 'Access 9794', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (12294, 'Access 12294', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (35692, 'Access 35692', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41762, 'Access 41762', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41765, 'Access 41765', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41768, 'Access 41768', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41771, 'Access 41771', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41774, 'Access 41774', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41777, 'Access 41777', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41780, 'Access 41780', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41783, 'Access 41783', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41786, 'Access 41786', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41789, 'Access 41789', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41792, 'Access 41792', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41795, 'Access 41795', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41798, 'Access 41798', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41801, 'Access 41801', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41804, 'Access 41804', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (41807, 'Access 41807', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (50001, 'Update Work Order', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (50002, 'Close Work Order', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (50003, 'Duplicate Work Order', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (50004, 'Create Work Order Type', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (50005, 'Assign Activity', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (50006, 'Work Order Log', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (50007, 'Create Use Application', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (50008, 'Add Cost', 2);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (50009, 'View Work Order Cost', 2);
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (30, 'Cost Types', 1, 0, 'Y');
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51001, 'Work Order Estimates', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51002, 'Work Order Labor', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51003, 'Work Order Crew', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51004, 'Work Order Job Class', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51005, 'Work Order Materials', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51006, 'Work Order Tools', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51007, 'Work Order Vehicles', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51008, 'Work Order Vehicle Types', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51009, 'Work Order Fleet Equipment', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51010, 'Work Order Fleet Equipment Types', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51011, 'Work Order Plant Equipment', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51012, 'Work Order Plant Equipment Types', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51013, 'Work Order Contracted Services', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51014, 'Work Order Professional Services', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51015, 'Work Order Extra Items', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51016, 'Work Order Direct Delivery', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51017, 'Work Order Usage Groups', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51018, 'Work Order Schedules', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51101, 'Group Project Labor', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51102, 'Group Project Job Class', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51103, 'Group Project Materials', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51104, 'Group Project Tools', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51105, 'Group Project Vehicles', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51106, 'Group Project Vehicle Types', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51107, 'Group Project Fleet Equipment', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51108, 'Group Project Fleet Equipment Types', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51109, 'Group Project Plant Equipment', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51110, 'Group Project Plant Equipment Types', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51111, 'Group Project Contracted Services', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51112, 'Group Project Professional Services', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51113, 'Group Project Extra Items', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51114, 'Group Project Direct Delivery', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51115, 'Group Project Usage Groups', 30);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (51116, 'Group Project Schedules', 30);
-- Core: key 1 of the formula tables is "no formula" (applets set HandlerKey / EventKey to 1 to clear one).
INSERT INTO core.welririxevent (eventkey, productfamilyname, businessobjectname, name) VALUES (1, NULL, NULL, NULL);
INSERT INTO core.eventhandler (handlerkey, handlerdisplayname, owner, classname, eventkey) VALUES (1, NULL, NULL, NULL, 1);
-- Work Management constants the applets name: category key 1 is the root of the activity tree
-- (new top-level categories get parent 1; ActCategoryPopupApplet loads key 1 as the root).
INSERT INTO workmanagement.activitycategory (catkey, categoryname, parent) VALUES (1, 'Activities', NULL);
-- and a first category under it for the activities users file (keys of the tree's categories have two digits, see below).
INSERT INTO workmanagement.activitycategory (catkey, categoryname, parent) VALUES (10, 'General', 1);
-- Other modules: the rights the asset type and stock area checks ask for
-- when no item exists for the one type or area (Welririx.AssetManagement.AssetType.HasWorkOrderAccess
-- and HasAccess, Welririx.Inventory.StockArea.HasStockAreaAccess).
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (60, 'Asset Type', 10, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (61, 'Asset Management', NULL, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (62, 'Asset Type', 61, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (63, 'Inventory', NULL, 0, 'Y');
INSERT INTO core_accesscontrol.accessgroup (accessgroupkey, accessgroupname, parentkey, sourcegroupkey, display) VALUES (64, 'Stock Area', 63, 0, 'Y');
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (70001, 'View', 60);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (70002, 'List', 60);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (70003, 'Create', 60);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (70004, 'Insert', 60);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (70005, 'Modify', 60);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (70006, 'Update', 60);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (70007, 'Delete', 60);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (70011, 'View', 62);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (70012, 'Edit', 62);
INSERT INTO core_accesscontrol.accessitem (accessid, accessname, accessgroupkey) VALUES (70021, 'Issue', 64);
-- Other modules: the start user's employee record, the resource code
-- tables the cost and resource plan screens look codes up in, and one stocked part (store MAIN,
-- location A1) so that materials can be issued.
INSERT INTO resources.unitofwork (unitofworkkey, code, description) VALUES (2, 'HR', 'Hours');
INSERT INTO resources.unitofwork (unitofworkkey, code, description) VALUES (3, 'MI', 'Miles');
INSERT INTO resources.unitofwork (unitofworkkey, code, description) VALUES (4, 'EA', 'Each');
INSERT INTO resources.empjobclasstype (jobclasskey, code, description, hrlyrate, benefitrate) VALUES (2, 'LABORER', 'Laborer', 25.00, 5.00);
INSERT INTO resources.empjobclasstype (jobclasskey, code, description, hrlyrate, benefitrate) VALUES (3, 'OPERATOR', 'Equipment operator', 32.00, 6.50);
INSERT INTO resources.employee (employeekey, employeeid, name, supervisor, jobclass, hrlyrate, expiredate) VALUES (2, 'WMADMIN', 'Work Management Administrator', NULL, 'LABORER', 30.00, NULL);
INSERT INTO resources.paytype (paytypekey, code, description, hourlyadjustment, rateadditive, ratemultiplier, benefitmultiplier) VALUES (2, 'REG', 'Regular time', 0, 0, 1, 1);
INSERT INTO resources.paytype (paytypekey, code, description, hourlyadjustment, rateadditive, ratemultiplier, benefitmultiplier) VALUES (3, 'OT', 'Overtime', 0, 0, 1.5, 1);
INSERT INTO assetmanagement_fleet.fleetvehicletype (vehicletypekey, code, description, rate, unitofwork) VALUES (2, 'PICKUP', 'Pickup truck', 15.00, 'MI');
INSERT INTO assetmanagement_fleet.fleetequipmenttype (fleetequipmenttypekey, code, description, rate, unitofwork) VALUES (2, 'GENERATOR', 'Portable generator', 10.00, 'HR');
INSERT INTO assetmanagement_plant.plantequipmenttype (plantequipmenttypekey, code, description, rate, unitofwork) VALUES (2, 'PUMP', 'Pump', 12.00, 'HR');
INSERT INTO resources.crewtype (crewtypekey, code, description, rate) VALUES (2, 'CREW2', 'Two-person crew', 55.00);
INSERT INTO resources.contractortype (contractortypekey, code, description) VALUES (2, 'PAVING', 'Paving');
INSERT INTO resources.contactidentity (identitykey, contractorid, name, contractorrate) VALUES (2, 'ACME', 'Acme Contracting', 65.00);
INSERT INTO resources.budgetnumber (budgetnumberkey, code, description, expiredate) VALUES (2, '100-200', 'Street maintenance', NULL);
INSERT INTO workmanagement.tool (toolkey, code, description, rate) VALUES (2, 'SAW', 'Concrete saw', 8.00);
INSERT INTO workmanagement.extraitem (extraitemkey, code, description, rate) VALUES (2, 'CONE', 'Traffic cone', 1.50);
INSERT INTO inventory.unitofmeasure (unitofmeasurekey, code, description) VALUES (2, 'EA', 'Each');
INSERT INTO inventory.stockarea (stockareakey, stockarea, description, isdeleted) VALUES (2, 'MAIN', 'Main store', 0);
INSERT INTO inventory.stocklocation (stocklocationkey, stockareakey, locationname, isdeleted) VALUES (2, 2, 'A1', 0);
INSERT INTO inventory.partcatalog (partkey, partnumber, description, isdeleted, isserialized, istrackedbylotnumber, billcost, stockuom) VALUES (2, 'PIPE-6', 'Pipe, 6 in', 0, 'N', 'N', 14.00, 'EA');
INSERT INTO inventory.stockinformation (stockinformationkey, partkey, stockareakey, stocklocationkey, isdeleted, quantityonhand, averagecost, issueuom) VALUES (2, 2, 2, 2, 0, 100, 12.50, 'EA');
-- Work order costs: one service contract with a line item that ACME is paid
-- for, and one usage group (a laborer and a pickup), for the contracted services and usage groups
-- of the resource usage screen.
INSERT INTO contract.servicecontract (contractkey, contractid, description) VALUES (2, 'C-100', 'Street repairs');
INSERT INTO contract.servicecontractlineitem (contractlineitemkey, contractkey, section, subsection, reference, isvariablerate, minimumrate, maximumrate) VALUES (2, 2, 'A', '1', 'PATCH', 'N', 0, 0);
INSERT INTO contract.servicecontractrate (ratekey, contractkey, contractlineitemkey, identitykey, rate, effectivedate, expiredate, approvedminimumquantity, approvedmaximumquantity, approvedminimumcost, approvedmaximumcost) VALUES (2, 2, 2, 2, 80.00, NULL, NULL, 0, 1000, 0, 100000);
INSERT INTO resourcesmanager_scheduling.usagegrouptype (usagegroupkey, code, description, effectivedate, expiredate) VALUES (2, 'PATCHCREW', 'Patching crew', NULL, NULL);
INSERT INTO resourcesmanager_scheduling.usagegroupitem (usagegroupitemkey, usagegroupkey, resourcekind, id, description, unittype, jobclass, defaultusage) VALUES (2, 2, 'E', 'WMADMIN', 'Work Management Administrator', '', 'LABORER', 8);
INSERT INTO resourcesmanager_scheduling.usagegroupitem (usagegroupitemkey, usagegroupkey, resourcekind, id, description, unittype, jobclass, defaultusage) VALUES (3, 2, 'V', '', 'Pickup truck', 'PICKUP', '', 8);

INSERT INTO core_accesscontrol.userright (userrightkey, userkey, accessid) SELECT ROW_NUMBER() OVER (ORDER BY accessid), 1, accessid FROM core_accesscontrol.accessitem;

-- Activity definitions: the tree's rules take a category key from a
-- "Category.<key>" node only when the key has two digits or more (ActivityDefinitionApplet
-- CreateActivityRule, OnAddCategory), so category keys start at 10 (the seeded one) and new ones follow.
SELECT setval('workmanagement.activitycategory_key_seq', 10);

-- Work order approvals and the dashboard: the start user, who
-- holds every access item above, also holds those the setup screens add later (the level items of a new
-- approval type, WOApprovalLevel.CheckApprovalLevelPermission), so that he can review approvals; the
-- grant goes when the item goes.
CREATE FUNCTION core_accesscontrol.start_user_rights() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
	IF TG_OP = 'INSERT' THEN
		INSERT INTO core_accesscontrol.userright (userrightkey, userkey, accessid)
		VALUES ((SELECT setval('core_accesscontrol.userright_key_seq', GREATEST(nextval('core_accesscontrol.userright_key_seq'),
			(SELECT COALESCE(MAX(userrightkey), 0) + 1 FROM core_accesscontrol.userright), 2))), 1, NEW.accessid);
		RETURN NEW;
	END IF;
	DELETE FROM core_accesscontrol.userright WHERE accessid = OLD.accessid;
	RETURN OLD;
END $$;
CREATE TRIGGER start_user_rights AFTER INSERT OR DELETE ON core_accesscontrol.accessitem
	FOR EACH ROW EXECUTE FUNCTION core_accesscontrol.start_user_rights();

-- Code tables that the screens list and no screen of this program adds: the result and condition
-- of a completed work order (BulkWOCompletionPopupApplet), safety message codes (activities and
-- tasks), and the events whose formulas ConditionFormulaPopupApplet and the detail page setup list
-- (users write more formulas through the code editor).
INSERT INTO workmanagement.woresult (woresultkey, code, description) VALUES (2, 'DONE', 'Work done');
INSERT INTO workmanagement.woresult (woresultkey, code, description) VALUES (3, 'PARTIAL', 'Partly done');
INSERT INTO workmanagement.woresult (woresultkey, code, description) VALUES (4, 'NOACTION', 'No action needed');
INSERT INTO workmanagement.wocondition (woconditionkey, code, description) VALUES (2, 'GOOD', 'Good');
INSERT INTO workmanagement.wocondition (woconditionkey, code, description) VALUES (3, 'FAIR', 'Fair');
INSERT INTO workmanagement.wocondition (woconditionkey, code, description) VALUES (4, 'POOR', 'Poor');
INSERT INTO workmanagement.safetymessage (safetymessagekey, code, description, expiredate) VALUES (2, 'PPE', 'Wear personal protective equipment', NULL);
INSERT INTO workmanagement.safetymessage (safetymessagekey, code, description, expiredate) VALUES (3, 'TRAFFIC', 'Set up traffic control before work starts', NULL);
INSERT INTO workmanagement.safetymessage (safetymessagekey, code, description, expiredate) VALUES (4, 'CONFINED', 'Confined space: test the air before entry', NULL);
INSERT INTO core.welririxevent (eventkey, productfamilyname, businessobjectname, name) VALUES (2, 'Welririx.WorkManagement', 'Milestone', 'AdvanceMSFormula');
INSERT INTO core.welririxevent (eventkey, productfamilyname, businessobjectname, name) VALUES (3, 'Welririx.WorkManagement', 'StatusCheck', 'CheckSCFormula');
INSERT INTO core.welririxevent (eventkey, productfamilyname, businessobjectname, name) VALUES (4, 'Welririx.WorkManagement', 'ActivityDefinition', 'AssetValuationType');
INSERT INTO core.welririxevent (eventkey, productfamilyname, businessobjectname, name) VALUES (5, 'Welririx.WorkManagement', 'ActivityDetailType', 'IncludeAssociatedDetail');
INSERT INTO core.welririxevent (eventkey, productfamilyname, businessobjectname, name) VALUES (6, 'Welririx.AssetManagement', 'AssetInspectionIndex', 'WorkOrderIndexCalc');
INSERT INTO core.welririxevent (eventkey, productfamilyname, businessobjectname, name) VALUES (7, 'Welririx.WorkManagement', 'WorkOrder', 'Display');
INSERT INTO core.welririxevent (eventkey, productfamilyname, businessobjectname, name) VALUES (8, 'Welririx.WorkManagement', 'WorkOrderLog', 'Display');

-- Work order statuses (saved filters of the lookup's status ribbon, WorkOrderStatusApplet) that the
-- lookup offers before a user adds his own: open and closed work orders (YesNoBoth: 0 both, 1 yes, 2 no).
INSERT INTO workmanagement.workorderstatus (workorderstatuskey, name, assigned, initiated, scheduled, started, overdue, closed) VALUES (2, 'Open', 0, 0, 0, 0, 0, 2);
INSERT INTO workmanagement.workorderstatus (workorderstatuskey, name, assigned, initiated, scheduled, started, overdue, closed) VALUES (3, 'Closed', 0, 0, 0, 0, 0, 1);
-- the start user's layout of the work order viewer: the classic layout (every tab of the work order)
INSERT INTO core_prefs.preference (preferencekey, owner, prefpath, prefvalue) VALUES (1301, 'wmadmin', 'WorkManagement/WorkOrderSummary/UseClassicLayout', 'true');

-- A formula for the events whose formulas a work order runs (status checks, milestones, the work
-- order's detail pages); their code classes stand in for the event maintenance module's
-- (stubs/EventMaintenance/Formulas.cs).
INSERT INTO core.eventhandler (handlerkey, handlerdisplayname, owner, classname, eventkey) VALUES (2, 'Work order is assigned', 'Welririx.WorkManagement.StatusCheck', 'Welririx.EventMaintenance.Formulas.WorkOrderIsAssigned', 3);
INSERT INTO core.eventhandler (handlerkey, handlerdisplayname, owner, classname, eventkey) VALUES (3, 'Work order is assigned', 'Welririx.WorkManagement.Milestone', 'Welririx.EventMaintenance.Formulas.WorkOrderIsAssigned', 2);
INSERT INTO core.eventhandler (handlerkey, handlerdisplayname, owner, classname, eventkey) VALUES (4, 'Work order is open', 'Welririx.WorkManagement.WorkOrder', 'Welririx.EventMaintenance.Formulas.WorkOrderIsOpen', 7);
